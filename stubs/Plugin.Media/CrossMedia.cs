// Stand-in for the Plugin.Media package (not served here): only the members the app calls.
// The camera is fed by the text screen: TakePhotoAsync "takes" the file of its last `photo <file>`
// command (asked with "Stub.PhotoAsk", answered with "Stub.Photo"); with none given the user is taken
// to have cancelled (null). The photo is copied, as the phone's camera app would save
// it, to Pictures/<Directory>/<Name> in the app's data folder ($QUABETRO_DATA, else ~/.quabeTro).
// It is not resized or recompressed.
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media
{
    public static class CrossMedia
    {
        static readonly Lazy<IMedia> Instance = new Lazy<IMedia>(() => new MediaImplementation());
        static readonly object Camera = new object();
        static string nextPhotoPath;

        static CrossMedia()
        {
            Xamarin.Forms.MessagingCenter.Subscribe<object, string>(Camera, "Stub.Photo", (sender, file) => NextPhotoPath = file);
        }

        public static IMedia Current => Instance.Value;

        // The picture file the next TakePhotoAsync returns (set by the text screen's "photo <file>").
        public static string NextPhotoPath
        {
            get => Volatile.Read(ref nextPhotoPath);
            set => Volatile.Write(ref nextPhotoPath, value);
        }

        internal static string TakeNextPhotoPath()
        {
            Xamarin.Forms.MessagingCenter.Send<object, string>(Camera, "Stub.PhotoAsk", "");
            var once = Interlocked.Exchange(ref nextPhotoPath, null);
            return string.IsNullOrEmpty(once) ? null : once;
        }
    }

    internal sealed class MediaImplementation : IMedia
    {
        public bool IsCameraAvailable => true;
        public bool IsTakePhotoSupported => true;
        public bool IsPickPhotoSupported => true;

        public Task<bool> Initialize() => Task.FromResult(true);

        public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options, CancellationToken token = default)
        {
            if (options == null) throw new ArgumentNullException(nameof(options));
            token.ThrowIfCancellationRequested();
            var source = CrossMedia.TakeNextPhotoPath();
            if (source == null) return Task.FromResult<MediaFile>(null);

            var dataDir = Environment.GetEnvironmentVariable("QUABETRO_DATA");
            if (string.IsNullOrEmpty(dataDir))
                dataDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".quabeTro");
            var dir = Path.Combine(dataDir, "Pictures", options.Directory ?? "");
            var name = string.IsNullOrEmpty(options.Name) ? $"IMG_{DateTime.Now:yyyyMMdd_HHmmss}.jpg" : Path.GetFileName(options.Name);
            if (!Path.HasExtension(name)) name += ".jpg";
            Directory.CreateDirectory(dir);
            var target = Path.Combine(dir, name);
            File.Copy(source, target, true);
            return Task.FromResult(new MediaFile(target, options.SaveToAlbum ? target : null));
        }
    }
}
