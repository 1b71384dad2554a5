// Stand-in for the Plugin.Media package (Xam.Plugin.Media): the camera types the app uses.
using System.IO;
using System.Threading.Tasks;

namespace Plugin.Media.Abstractions
{
    /// <summary>
    /// Only TakePhotoAsync of the package's IMedia is declared in this stub; the real interface
    /// also has calls such as picking photos and taking videos.
    /// </summary>
    public interface IMedia
    {
        Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options);
    }

    public enum PhotoSize
    {
        MaxWidthHeight
    }

    public class StoreCameraMediaOptions
    {
        public int CompressionQuality { get; set; } = 100;
        public int? MaxWidthHeight { get; set; }
        public PhotoSize PhotoSize { get; set; }
        public bool AllowCropping { get; set; }
        public string Name { get; set; }
    }

    public class MediaFile
    {
        internal MediaFile(string path)
        {
            Path = path;
        }

        public string Path { get; }

        public Stream GetStream()
        {
            return File.OpenRead(Path);
        }
    }
}
