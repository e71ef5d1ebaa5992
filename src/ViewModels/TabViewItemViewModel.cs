using System.ComponentModel;
using Ixribex.Wlsc.Models;
using Livet;

namespace Ixribex.Wlsc.ViewModels
{
    internal abstract class TabViewItemViewModel : ViewModel
    {
        public abstract string Caption { get; }

        protected TabViewItemViewModel()
        {
            Singleton<ResourceService>.Instance.PropertyChanged += OnResourcesChanged;
        }

        private void OnResourcesChanged(object sender, PropertyChangedEventArgs e)
        {
            RaisePropertyChanged("Caption");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Singleton<ResourceService>.Instance.PropertyChanged -= OnResourcesChanged;
            }
            base.Dispose(disposing);
        }
    }
}
