/*
 * Places app files in public folders. The platform IFileExplorer, fetched from the
 * DependencyService on each call, supplies the base directory. Each method combines that directory
 * with a folder name from FileExplorerHelper and creates the folder when it is missing. Reports
 * and models are written as XML through SerializeHelper and then passed to ScanFile. Images are
 * copied into their own folder. CreateReportImage draws a model's distances onto the
 * dimensions.png image.
 */
using SolmedexLibrary;
using CallaRen;
using SkiaSharp;
using System;
using System.IO;
using Xamarin.Forms;

namespace MeltaRa.Models
{
    public static class FileExplorer
    {
        private static string _appFolder
        {
            get
            {
                var explorer = DependencyService.Get<IFileExplorer>();
                return explorer.GetAppName();
            }
        }

        /// <summary>
        /// Creates the folder when it is missing, writes the data as XML to path/fileName,
        /// replacing any file of that name, and returns the full path.
        /// </summary>
        private static string SaveXmlFile<T>(string path, string fileName, T data)
        {
            Directory.CreateDirectory(path);
            path = Path.Combine(path, fileName);
            path = SerializeHelper.SerializeToFile(data, path);

            return path;
        }

        public static string CreateReportImage(SolmedexInitialValues initialValues)
        {
            var imgName = "dimensions.png";

            // The edited picture always goes to the same fixed name in the personal documents
            // folder.
            var locationsPath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            Directory.CreateDirectory(locationsPath);
            locationsPath = Path.Combine(locationsPath, imgName);

            var explorer = DependencyService.Get<IFileExplorer>();

            var imgFile = explorer.GetByteFromImageSource(imgName);

            // Returns null when the platform cannot supply the source image bytes.
            if (imgFile == null)

                return null;

            using (var bitmap = SKBitmap.Decode(imgFile))
            {
                using (var canvas = new SKCanvas(bitmap))
                {
                    using (var paint = new SKPaint
                    {
                        Style = SKPaintStyle.StrokeAndFill,
                        Color = SKColors.Black,
                        FakeBoldText = true,
                        StrokeWidth = 1f,
                        IsAntialias = true,
                        IsLinearText = true,
                        TextSize = 50f,
                        TextAlign = SKTextAlign.Left
                    })
                    {
                        // Positions are given for a 460 by 300 picture and scaled to the real
                        // size. For a 920 by 600 bitmap both factors are 2 and the text size
                        // becomes 34. The labels then sit at x 212, 382 and 578, with baseline 522
                        // + 17 = 539.
                        var koefH = bitmap.Height / SolmedexModelProfile.Height;
                        var koefW = bitmap.Width / SolmedexModelProfile.Width;
                        paint.TextSize = 17f * koefH;
                        canvas.DrawText($"{initialValues.Distance2}", 106f * koefW, 261f * koefH + paint.TextSize / 2, paint);
                        canvas.DrawText($"{initialValues.Distance1}", 191f * koefW, 261f * koefH + paint.TextSize / 2, paint);
                        canvas.DrawText($"{initialValues.Distance0}", 289f * koefW, 261f * koefH + paint.TextSize / 2, paint);
                    }
                    canvas.Flush();
                    canvas.Save();
                }
                using (var fileH = File.Create(locationsPath))
                using (var imageH = SKImage.FromBitmap(bitmap))
                    using (var data = imageH.Encode(SKEncodedImageFormat.Png, 100))
                        data.SaveTo(fileH);
            }

            return locationsPath;
        }

        /// <summary>
        /// Returns the Documents folder under the platform directory, creating it first so callers
        /// can write into it at once.
        /// </summary>
        public static string GetPublicPdfDirectory()
        {
            var explorer = DependencyService.Get<IFileExplorer>();
            var location = explorer.GetDirectory();
            location = Path.Combine(location, FileExplorerHelper.DocumentsFolderName);
            Directory.CreateDirectory(location);

            return location;
        }

        /// <summary>
        /// Writes the report into the Reports folder and passes the new file to ScanFile. A report
        /// with the same name is overwritten.
        /// </summary>
        public static string SavePublicReport(string fileName, SolmedexReport data)
        {
            var explorer = DependencyService.Get<IFileExplorer>();
            var location = explorer.GetDirectory();
            location = Path.Combine(location, FileExplorerHelper.ReportFolderName);
            location = SaveXmlFile(location, fileName, data);
            explorer.ScanFile(new string[] { location });
            return location;
        }

        /// <summary>
        /// Returns null if the source file is missing. If a file with the same name already exists
        /// in the image folder, its path is returned and nothing is copied.
        /// </summary>
        public static string ReplaceToPublicImage(string fullFileName)
        {
            if (!File.Exists(fullFileName))
            {
                return null;
            }

            var explorer = DependencyService.Get<IFileExplorer>();
            var location = explorer.GetDirectory();
            location = Path.Combine(location, FileExplorerHelper.ImageFolderName);
            Directory.CreateDirectory(location);

            var fileName = Path.GetFileName(fullFileName);
            location = Path.Combine(location, fileName);
            if (File.Exists(location))
            {
                return location;
            }
            File.Copy(fullFileName, location);
            explorer.ScanFile(new string[] { location });
            return location;
        }

        /// <summary>
        /// Works like SavePublicReport, but the model goes into the Models folder.
        /// </summary>
        public static string SavePublicModel(string fileName, SolmedexInitialValues data)
        {
            var explorer = DependencyService.Get<IFileExplorer>();
            var location = explorer.GetDirectory();
            location = Path.Combine(location, FileExplorerHelper.ModelFolderName);
            location = SaveXmlFile(location, fileName, data);
            explorer.ScanFile(new string[] { location });
            return location;
        }

        /// <summary>
        /// Lists every file in Reports, whatever its extension. Creating the folder first makes a
        /// missing folder give an empty array.
        /// </summary>
        public static string[] LoadPublicReports()
        {
            var explorer = DependencyService.Get<IFileExplorer>();
            var location = explorer.GetDirectory();
            location = Path.Combine(location, FileExplorerHelper.ReportFolderName);
            Directory.CreateDirectory(location);

            return Directory.GetFiles(location);
        }

        public static string[] LoadPublicModels()
        {
            var explorer = DependencyService.Get<IFileExplorer>();
            var location = explorer.GetDirectory();
            location = Path.Combine(location, FileExplorerHelper.ModelFolderName);
            Directory.CreateDirectory(location);

            return Directory.GetFiles(location);
        }

        /// <summary>
        /// Models come first and reports follow. For example, 2 models and 3 reports give 5
        /// entries, with the reports at indices 2 to 4.
        /// </summary>
        public static string[] LoadPublicModelsAndReports()
        {
            var models = LoadPublicModels();
            var reports = LoadPublicReports();
            var list = new string[models.Length + reports.Length];
            Array.Copy(models, list, models.Length);
            Array.Copy(reports, 0, list, models.Length, reports.Length);
            return list;
        }
    }
}
