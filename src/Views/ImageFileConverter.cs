using System;
using System.Globalization;
using System.Windows.Data;
using Ixribex.Wlsc.Models;

namespace Ixribex.Wlsc.Views
{
    public sealed class ImageFileConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var imageFile = value as ImageFile;
            return imageFile == null ? null : ImageFile.Load(imageFile);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
