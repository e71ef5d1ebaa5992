using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace Ixribex.Wlsc.Models
{
    [Serializable]
    public sealed class CustomScreenHistroy : ObservableCollection<CustomScreenHistoryInfo>
    {
        public void Optimize(Settings settings)
        {
            foreach (var lost in this.Where(x => x.ImageFile == null || !x.ImageFile.Update()).ToList())
            {
                Remove(lost);
            }
            while (Count > settings.MaxScreenHistory)
            {
                RemoveAt(Count - 1);
            }
        }
    }
}
