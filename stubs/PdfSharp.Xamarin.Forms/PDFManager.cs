// Stand-in for PdfSharp.Xamarin.Forms, which no registry serves. It holds only what the app calls:
// Init, which sets PdfSharpCore's font resolver from the platform's IPDFHandler before fonts are
// made, and the IPDFHandler contract.
using PdfSharpCore.Fonts;
using PdfSharpCore.Utils;

namespace PdfSharp.Xamarin.Forms
{
    public static class PDFManager
    {
        static IFontResolver _fontResolver;

        /// <summary>
        /// Sets the given font resolver, or with none PdfSharpCore's own resolver that also knows
        /// the platform's font files. PdfSharpCore refuses a new resolver once it has made a font,
        /// so later calls keep the first.
        /// </summary>
        public static void Init(Contracts.IPDFHandler handler, IFontResolver fontResolver)
        {
            if (_fontResolver != null)
                return;
            if (fontResolver == null)
            {
                FontResolver.SetupFontsFiles(handler.GetFontFiles());
                fontResolver = new FontResolver();
            }
            GlobalFontSettings.FontResolver = _fontResolver = fontResolver;
        }
    }
}

namespace PdfSharp.Xamarin.Forms.Contracts
{
    /// <summary>The platform's part of PDF export.</summary>
    public interface IPDFHandler
    {
        /// <summary>Paths of the platform's font files.</summary>
        string[] GetFontFiles();
    }
}
