/*
 * A one-way binding converter that picks a file-type icon path from a file extension. ConvertBack
 * throws.
 */
using SolmedexLibrary;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace MeltaRa.Models
{
    public class ExtensionToIconSourceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The extension is compared with a leading dot and is case-sensitive: ".civ" gives the
            // model icon and ".rep" gives the report icon. Anything else, including ".CIV", null
            // or a non-string, gives the default icon.
            var ext = value as string;

            if (ext == $".{FileExplorerHelper.InitValuesFileExtension}")
            {
                return FileExplorerHelper.InitValuesFileIcon;
            }

            if (ext == $".{FileExplorerHelper.ReportFileExtension}")
            {
                return FileExplorerHelper.ReportFileIcon;
            }

            return FileExplorerHelper.DefaultFileIcon;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
