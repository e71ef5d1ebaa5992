using System.Collections.Generic;
using System.Globalization;
using Ixribex.Wlsc.Models;
using Ixribex.Wlsc.ViewModels.Contents;
using Livet;

namespace Ixribex.Wlsc.ViewModels
{
    internal sealed class MainContentViewModel : ViewModel
    {
        private readonly List<TabViewItemViewModel> _tabs;
        public IReadOnlyList<TabViewItemViewModel> Tabs
        {
            get
            {
                return _tabs;
            }
        }

        public IReadOnlyCollection<CultureInfo> SupportedCultures
        {
            get
            {
                return Singleton<ResourceService>.Instance.SupportedCultures;
            }
        }

        public CultureInfo Culture
        {
            get
            {
                return Properties.Resources.Culture;
            }
            set
            {
                if (Culture != value)
                {
                    Singleton<ResourceService>.Instance.ChangeCulture(value.Name);
                    RaisePropertyChanged("Culture");
                }
            }
        }

        public MainContentViewModel()
        {
            _tabs = new List<TabViewItemViewModel> { new CustomScreenViewModel() };
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _tabs.ForEach(x => x.Dispose());
            }
            base.Dispose(disposing);
        }
    }
}
