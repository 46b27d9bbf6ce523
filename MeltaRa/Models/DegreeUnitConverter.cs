/*
 * A one-way binding converter that formats a number as degrees with two decimals.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace MeltaRa.Models
{
    public class DegreeUnitConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value is read as a double using the binding culture, so 25.3 shows as "25.30 °".
            // Values that are not IConvertible give null.
            if (value is IConvertible number)
            {
                return $"{number.ToDouble(culture):0.00} °";
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
