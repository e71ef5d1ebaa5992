using System;
using Livet;

namespace Ixribex.Wlsc.Models
{
    [Serializable]
    public sealed class CustomScreenHistoryInfo : NotificationObject
    {
        private ImageFile _imageFile;
        public ImageFile ImageFile
        {
            get
            {
                return _imageFile;
            }
            set
            {
                if (_imageFile != value)
                {
                    _imageFile = value;
                    RaisePropertyChanged("ImageFile");
                }
            }
        }

        private DateTime _timestamp;
        public DateTime Timestamp
        {
            get
            {
                return _timestamp;
            }
            set
            {
                if (_timestamp != value)
                {
                    _timestamp = value;
                    RaisePropertyChanged("Timestamp");
                }
            }
        }
    }
}
