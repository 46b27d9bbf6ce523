// Stand-in for the Plugin.Media camera and gallery plugin, which no registry serves. It holds only
// what the app calls. This host has no camera or gallery: taking a photo copies the picture file
// that the setting MELTARA_PICTURE names to a new file, as a phone's camera would write one, and
// picking one gives that picture itself, as a gallery gives the image that it holds. Both give no
// file when the setting is unset.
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

            public Task<MediaFile> PickPhotoAsync()
            {
                var picture = Environment.GetEnvironmentVariable("MELTARA_PICTURE");
                return Task.FromResult(string.IsNullOrEmpty(picture) ? null : new MediaFile(picture));
            }

            static MediaFile CopyPicture(string name)
            {
                var picture = Environment.GetEnvironmentVariable("MELTARA_PICTURE");
                if (string.IsNullOrEmpty(picture))
                    return null;
                var folder = Path.Combine(Path.GetTempPath(), "media", Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(folder);
                var path = Path.Combine(folder, name);
                File.Copy(picture, path);
                return new MediaFile(path);
            }
        }
    }
}
