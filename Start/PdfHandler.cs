/*
 * The host's IPDFHandler: the TrueType fonts installed on this machine.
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
    }
}
