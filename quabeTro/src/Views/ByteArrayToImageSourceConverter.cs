/*
 * Binding converter that turns a byte array into a Xamarin.Forms ImageSource. A null value yields
 * a null source, and any other value must be a byte[] or the cast throws.
 */
using System;
using System.Globalization;
using System.IO;
using Xamarin.Forms;

namespace quabeTro.Views
{
    public class ByteArrayToImageSourceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            ImageSource imageSource = null;

            if (value != null)
            {
                var imageAsBytes = (byte[])value;
                // The factory builds a new MemoryStream each time it is invoked, so a reload never
                // reads a stream that was already consumed.
                imageSource = ImageSource.FromStream(() =>
                {
                    return new MemoryStream(imageAsBytes);
                });
            }

            return imageSource;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return new NotImplementedException();
        }
    }
}
