// Stand-in for the Plugin.Media package (not served here): the abstraction types the app uses.
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Plugin.Media.Abstractions
{
    public interface IMedia
    {
        bool IsCameraAvailable { get; }
        bool IsTakePhotoSupported { get; }
        bool IsPickPhotoSupported { get; }

        Task<bool> Initialize();

        Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options, CancellationToken token = default);
    }

    public enum PhotoSize
    {
        Small,
        Medium,
        Large,
        Full,
        Custom,
        MaxWidthHeight
    }

    public class StoreCameraMediaOptions
    {
        public string Directory { get; set; }
        public string Name { get; set; }
        public bool SaveToAlbum { get; set; }
        public PhotoSize PhotoSize { get; set; } = PhotoSize.Full;
        public int CustomPhotoSize { get; set; } = 100;
        public int CompressionQuality { get; set; } = 100;
    }

    public sealed class MediaFile : IDisposable
    {
        public MediaFile(string path, string albumPath)
        {
            Path = path;
            AlbumPath = albumPath;
        }

        public string Path { get; }

        // Set only when the photo was also saved to the album (SaveToAlbum).
        public string AlbumPath { get; }

        public Stream GetStream() => File.OpenRead(Path);

        /// <summary>
        /// Does nothing here, so GetStream still opens the file after Dispose; Plugin.Media's
        /// MediaFile throws ObjectDisposedException then.
        /// </summary>
        public void Dispose() { }
    }
}
