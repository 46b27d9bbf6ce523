// Stand-in for the abstractions of the Plugin.Media camera and gallery plugin (see CrossMedia.cs).
using System.Threading.Tasks;

namespace Plugin.Media.Abstractions
{
    public interface IMedia
    {
        bool IsCameraAvailable { get; }

        bool IsTakePhotoSupported { get; }

        Task<bool> Initialize();

        Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options);

        Task<MediaFile> PickPhotoAsync();
    }

    public class StoreCameraMediaOptions
    {
        public bool SaveToAlbum { get; set; }

        public string Name { get; set; }
    }

    public class MediaFile
    {
        /// <summary>
        /// Takes only the path, whereas Plugin.Media's MediaFile constructor also takes a function
        /// that opens the file's stream.
        /// </summary>
        public MediaFile(string path)
        {
            Path = path;
        }

        public string Path { get; }
    }
}
