// Stand-in for the Plugin.Media camera and gallery plugin, which no registry serves. It holds only
// what the app calls. This host has no camera or gallery: taking or picking a photo copies the
// picture file that the setting MELTARA_PICTURE names to a new file, as a phone's camera would
// write one, and gives no file when the setting is unset.
using System;
using System.IO;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media
{
    public static class CrossMedia
    {
        public static IMedia Current { get; } = new PictureFileMedia();

        class PictureFileMedia : IMedia
        {
            public bool IsCameraAvailable => true;

            public bool IsTakePhotoSupported => true;

            public Task<bool> Initialize() => Task.FromResult(true);

            public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options) => Task.FromResult(CopyPicture(options.Name));

            public Task<MediaFile> PickPhotoAsync() => Task.FromResult(CopyPicture(null));

            static MediaFile CopyPicture(string name)
            {
                var picture = Environment.GetEnvironmentVariable("MELTARA_PICTURE");
                if (string.IsNullOrEmpty(picture))
                    return null;
                var folder = Path.Combine(Path.GetTempPath(), "media", Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(folder);
                var path = Path.Combine(folder, name ?? Path.GetFileName(picture));
                File.Copy(picture, path);
                return new MediaFile(path);
            }
        }
    }
}
