/*
 * A one-way binding converter that maps a boolean to a status image name.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace MeltaRa.Models
{
    public class BoolToIconSourceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Non-boolean values, including null, return null. True gives done.png and false gives
            // delete.png.
            if (!(value is bool isOk))
            {
                return null;
            }
            
            if (isOk)
            {
                return "done.png";
            }
            else
            {
                return "delete.png";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
