/*
 * A one-way binding converter that puts a placeholder image name in place of a missing image path.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace MeltaRa.Models
{
    public class EmptySourceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var img = value as string;

            // Null, empty, whitespace-only and non-string values all become addimage.png. Any
            // other string passes through unchanged.
            if (string.IsNullOrWhiteSpace(img))
            {
                img = "addimage.png";
            }

            return img;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
