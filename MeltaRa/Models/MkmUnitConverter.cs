/*
 * A one-way binding converter that formats a number as whole micrometres.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace MeltaRa.Models
{
    public class MkmUnitConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // ToInt32 rounds fractional values, so 12.6 shows as "13 µm". A non-numeric string
            // throws, and values that are not IConvertible give null.
            if (value is IConvertible number)
            {
                return $"{number.ToInt32(culture):0} µm";
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
