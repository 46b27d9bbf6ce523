// Stand-in for PdfSharp.Xamarin.Forms, which no registry serves. It holds only what the app calls:
// Init, which sets PdfSharpCore's font resolver and picture source from the platform's IPDFHandler
// before fonts and pictures are made, and the IPDFHandler contract.
using System.IO;
using MigraDocCore.DocumentObjectModel.MigraDoc.DocumentObjectModel.Shapes;
using PdfSharpCore.Fonts;
using PdfSharpCore.Utils;
using SixLabors.ImageSharp.PixelFormats;

namespace PdfSharp.Xamarin.Forms
{
    public static class PDFManager
    {
        static IFontResolver _fontResolver;

        /// <summary>
        /// Lets pictures be named as the app's own, and sets the given font resolver, or with none
        /// PdfSharpCore's own resolver that also knows the platform's font files. PdfSharpCore
        /// refuses a new resolver once it has made a font, so later calls keep the first.
        /// </summary>
        public static void Init(Contracts.IPDFHandler handler, IFontResolver fontResolver)
        {
            ImageSource.ImageSourceImpl = new PlatformImageSource(handler);
            if (_fontResolver != null)
                return;
            if (fontResolver == null)
            {
                FontResolver.SetupFontsFiles(handler.GetFontFiles());
                fontResolver = new FontResolver();
            }
            GlobalFontSettings.FontResolver = _fontResolver = fontResolver;
        }

        /// <summary>Reads a picture from its path, or, named without a folder, the app's own picture.</summary>
        class PlatformImageSource : ImageSharpImageSource<Rgba32>
        {
            readonly Contracts.IPDFHandler _handler;

            public PlatformImageSource(Contracts.IPDFHandler handler)
            {
                _handler = handler;
            }

            protected override IImageSource FromFileImpl(string path, int? quality = 75) =>
                base.FromFileImpl(Path.GetFileName(path) == path ? _handler.GetImagePath(path) : path, quality);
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

        /// <summary>Path of the app's picture of that name.</summary>
        string GetImagePath(string fileName);
    }
}
