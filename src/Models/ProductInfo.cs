using System.Collections.Generic;
using System.Reflection;

namespace Ixribex.Wlsc.Models
{
    internal sealed class ProductInfo
    {
        public string Title
        {
            get
            {
                return Assembly.GetExecutingAssembly().GetCustomAttribute<AssemblyTitleAttribute>().Title;
            }
        }

        public IReadOnlyList<Product3rdPartyInfo> Libraries { get; private set; }

        public ProductInfo(List<Product3rdPartyInfo> libraries)
        {
            Libraries = libraries;
        }
    }
}
