/*
 * Platform services that FileExplorer uses to find the public directory, read image bytes and pass
 * saved files to ScanFile.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace MeltaRa.Models
{
    public interface IFileExplorer
    {
        string GetDirectory();

        byte[] GetByteFromImageSource(string fileName);

        string GetAssetImgUrl(string fileName);

        string GetAppName();

        void ScanFile(IEnumerable<string> paths);
    }
}
