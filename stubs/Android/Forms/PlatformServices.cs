// Stand-in for Xamarin.Forms' Android platform services: plain replacement so the app's own code runs here.
using System;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace quabeTro.Stubs
{
    /// <summary>What Forms asks of the platform: the main thread, timers, sizes.</summary>
    internal sealed class ScreenPlatformServices : IPlatformServices
    {
        readonly TextScreen _screen;

        public ScreenPlatformServices(TextScreen screen) { _screen = screen; }

        public bool IsInvokeRequired => !_screen.Ui.IsCurrent;
        /// <summary>
        /// Always Light in this stub, whereas Forms on Android reports the device's own dark or
        /// light setting.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;
        public string RuntimePlatform => Device.Android;

        public void BeginInvokeOnMainThread(Action action) => _screen.Ui.Post(action);

        /// <summary>As Android's Handler.PostDelayed: the callback runs on the UI thread and is
        /// scheduled again after it returns true.</summary>
        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ =>
            {
                timer.Dispose();
                _screen.Ui.Post(() => { if (callback()) StartTimer(interval, callback); }, background: true);
            }, null, interval, Timeout.InfiniteTimeSpan);
        }

        public Ticker CreateTicker() => new ScreenTicker(_screen.Ui);
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            var bytes = MD5.HashData(Encoding.UTF8.GetBytes(input));
            var sb = new StringBuilder();
            foreach (var b in bytes)
                sb.Append(b.ToString("x2"));
            return sb.ToString();
        }

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Body: return 16;
                case NamedSize.Caption: return 12;
                case NamedSize.Header: return 96;
                case NamedSize.Title: return 24;
                case NamedSize.Subtitle: return 16;
                default: return 14;
            }
        }

        /// <summary>
        /// Every name gives Color.Default here, whereas Forms on Android looks the name up among
        /// Android's system colors.
        /// </summary>
        public Color GetNamedColor(string name) => Color.Default;

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            using var client = new HttpClient();
            var bytes = await client.GetByteArrayAsync(uri, cancellationToken);
            return new MemoryStream(bytes);
        }

        /// <summary>
        /// Throws here, whereas Forms on Android returns the application's isolated storage.
        /// </summary>
        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException("No isolated storage on the text screen.");

        /// <summary>
        /// Prints the address instead of opening it in another app, as Android would.
        /// </summary>
        public void OpenUriAction(Uri uri) => _screen.Print("[open] " + uri);

        public void QuitApplication() => _screen.Ui.Post(() => _screen.ActivityFinished(null));

        /// <summary>Nothing is drawn, so native views have no size.</summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(Size.Zero);
    }

    /// <summary>A phone screen of 1080x1920 pixels at 2.625 pixels per point.</summary>
    internal sealed class ScreenDeviceInfo : DeviceInfo
    {
        /// <summary>
        /// The sizes are fixed here, whereas Forms on Android reads them from the device's display.
        /// </summary>
        public override Size PixelScreenSize => new Size(1080, 1920);
        public override Size ScaledScreenSize => new Size(1080 / ScalingFactor, 1920 / ScalingFactor);
        public override double ScalingFactor => 2.625;
    }

    /// <summary>Animation ticks every 16 ms on the UI thread.</summary>
    internal sealed class ScreenTicker : Ticker
    {
        readonly UiThread _ui;
        Timer _timer;
        int _queued;

        public ScreenTicker(UiThread ui) { _ui = ui; }

        protected override void EnableTimer()
        {
            _timer ??= new Timer(_ =>
            {
                if (Interlocked.Exchange(ref _queued, 1) == 0)
                    _ui.Post(() => { _queued = 0; SendSignals(-1); }, background: true);
            }, null, 16, 16);
        }

        protected override void DisableTimer()
        {
            _timer?.Dispose();
            _timer = null;
        }
    }

    /// <summary>The styles Android offers as system resources (Device.Styles keys).</summary>
    internal sealed class ScreenSystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            var dictionary = new ResourceDictionary();
            void Add(string key, double size) =>
                dictionary[key] = new Style(typeof(Label)) { Setters = { new Setter { Property = Label.FontSizeProperty, Value = size } } };
            Add(Device.Styles.TitleStyleKey, 24);
            Add(Device.Styles.SubtitleStyleKey, 16);
            Add(Device.Styles.BodyStyleKey, 16);
            Add(Device.Styles.CaptionStyleKey, 12);
            Add(Device.Styles.ListItemTextStyleKey, 16);
            Add(Device.Styles.ListItemDetailTextStyleKey, 14);
            return dictionary;
        }
    }
}
