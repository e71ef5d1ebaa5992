/*
 * Root view model of the main window: it builds the title from the product information plus the
 * process bitness, and it owns the single content view model, which it disposes along with itself.
 * App.ProductInfo must be set before Title is read, and App.OnStartup does so before creating this
 * view model.
 */
using System;
using Ixribex.Wlsc.Models;
using Livet;

namespace Ixribex.Wlsc.ViewModels
{
    internal class MainWindowViewModel : ViewModel
    {
        public string Title
        {
            get
            {
                // Example: a product title T in a 64-bit process gives "T (64bit)".
                return App.ProductInfo.Title + (Environment.Is64BitProcess ? " (64bit)" : " (32bit)");
            }
        }

        private ViewModel _content;
        public ViewModel Content
        {
            get
            {
                return _content;
            }
            set
            {
                if (_content != value)
                {
                    _content = value;
                    RaisePropertyChanged("Content");
                }
            }
        }

        public MainWindowViewModel()
        {
            Content = new MainContentViewModel();
        }

        public void Initialize()
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Content is disposed only on an explicit Dispose, when disposing is true.
                if (Content != null)
                {
                    Content.Dispose();
                }
            }
            base.Dispose(disposing);
        }
    }
}
