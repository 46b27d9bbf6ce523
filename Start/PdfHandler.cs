/*
 * The host's IPDFHandler: the TrueType fonts installed on this machine, and the app's pictures
 * shipped beside it.
 */
using System.IO;
using PdfSharp.Xamarin.Forms.Contracts;

namespace MeltaRa.Start
{
    public class PdfHandler : IPDFHandler
    {
        private const string FontFolder = "/usr/share/fonts";

        public string[] GetFontFiles()
        {
            return Directory.Exists(FontFolder) ? Directory.GetFiles(FontFolder, "*.ttf", SearchOption.AllDirectories) : new string[0];
        }

        public string GetImagePath(string fileName)
        {
            return FileExplorerService.GetImagePath(fileName);
        }
    }
}
