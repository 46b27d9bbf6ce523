/*
 * The host's IFileExplorer: app files go under the data folder, created when missing, and images
 * are read from the Resources folder shipped beside the app.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MeltaRa.Models;

namespace MeltaRa.Start
{
    public class FileExplorerService : IFileExplorer
    {
        private readonly string _dataFolder;

        public FileExplorerService(string dataFolder)
        {
            _dataFolder = Path.GetFullPath(dataFolder);
        }

        public string GetDirectory()
        {
            Directory.CreateDirectory(_dataFolder);
            return _dataFolder;
        }

        /// <summary>Returns null when the app ships no image of that name.</summary>
        public byte[] GetByteFromImageSource(string fileName)
        {
            var path = GetImagePath(fileName);
            return File.Exists(path) ? File.ReadAllBytes(path) : null;
        }

        public string GetAssetImgUrl(string fileName)
        {
            return new Uri(GetImagePath(fileName)).AbsoluteUri;
        }

        public string GetAppName()
        {
            return typeof(App).Assembly.GetName().Name;
        }

        /// <summary>
        /// A phone tells its gallery of new files here; this host has no gallery.
        /// </summary>
        public void ScanFile(IEnumerable<string> paths)
        {
        }

        internal static string GetImagePath(string fileName)
        {
            return Path.Combine(AppContext.BaseDirectory, "Resources", fileName);
        }
    }
}
