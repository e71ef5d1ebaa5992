using System;

namespace Ixribex.Wlsc.Models
{
    internal sealed class Product3rdPartyInfo
    {
        public string Name { get; private set; }
        public string Version { get; private set; }
        public string License { get; private set; }
        public string Copyright { get; private set; }
        public Uri Uri { get; private set; }

        public Product3rdPartyInfo(string name, string version, string license, string copyright, Uri uri)
        {
            Name = name;
            Version = version;
            License = license;
            Copyright = copyright;
            Uri = uri;
        }
    }
}
