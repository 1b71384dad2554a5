// Stand-in for the Android head's Xamarin.Forms platform services (what Forms.Init sets up):
// main-thread queue, timers, animation ticker, named sizes, hashing, the screen's metrics.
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

namespace PhoneHost
{
    /// <summary>
    /// Routes Xamarin.Forms' main-thread posts, timers, ticker signals and quit requests to the
    /// MainLoop, so UI work runs on whichever thread pumps that loop. Unlike Android's platform
    /// services, this stub always reports the Light theme whatever the system setting,
    /// GetNamedColor always gives Color.Default, and OpenUriAction only prints the URI where
    /// Android would hand it to another app.
    /// </summary>
    internal sealed class PhonePlatformServices : IPlatformServices
    {
        private readonly MainLoop _loop;
        private readonly string _storeFolder;
        private readonly Action<string> _print;

        public PhonePlatformServices(MainLoop loop, string storeFolder, Action<string> print)
        {
            _loop = loop;
            _storeFolder = storeFolder;
            _print = print;
        }

        public bool IsInvokeRequired => !_loop.IsMainThread;

        public string RuntimePlatform => Device.Android;

        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action)
        {
            _loop.Post(action);
        }

        public Ticker CreateTicker()
        {
            return new LoopTicker(_loop);
        }

        public Assembly[] GetAssemblies()
        {
            return AppDomain.CurrentDomain.GetAssemblies();
        }

        public string GetHash(string input)
        {
            return GetMD5Hash(input);
        }

        public string GetMD5Hash(string input)
        {
            return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input))).ToLowerInvariant();
        }

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            // Android's sp sizes for each named size.
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Body: return 16;
                case NamedSize.Caption: return 12;
                case NamedSize.Header: return 96;
                case NamedSize.Subtitle: return 16;
                case NamedSize.Title: return 24;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name)
        {
            return Color.Default;
        }

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            return new HttpClient().GetStreamAsync(uri, cancellationToken);
        }

        public IIsolatedStorageFile GetUserStoreForApplication()
        {
            return new FolderIsolatedStorage(_storeFolder);
        }

        public void OpenUriAction(Uri uri)
        {
            _print("open uri: " + uri);
        }

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            _loop.StartTimer(interval, callback);
        }

        public void QuitApplication()
        {
            _loop.Quit();
        }

        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            // No native view to measure: a nominal control size within the constraints.
            return new SizeRequest(new Size(Math.Min(widthConstraint, 100), Math.Min(heightConstraint, 40)));
        }

        /// <summary>
        /// Drives animations: about 60 signals a second on the main loop while enabled.
        /// </summary>
        private sealed class LoopTicker : Ticker
        {
            private readonly MainLoop _loop;
            private bool _enabled;

            public LoopTicker(MainLoop loop)
            {
                _loop = loop;
            }

            protected override void EnableTimer()
            {
                if (_enabled) return;
                _enabled = true;
                _loop.StartTimer(TimeSpan.FromMilliseconds(16), () =>
                {
                    if (_enabled) SendSignals();
                    return _enabled;
                });
            }

            protected override void DisableTimer()
            {
                _enabled = false;
            }
        }
    }

    /// <summary>
    /// A 1080x2340 phone at 2.75 scale.
    /// </summary>
    internal sealed class PhoneDeviceInfo : Xamarin.Forms.Internals.DeviceInfo
    {
        public override Size PixelScreenSize => new Size(1080, 2340);

        public override Size ScaledScreenSize => new Size(1080 / ScalingFactor, 2340 / ScalingFactor);

        public override double ScalingFactor => 2.75;
    }
}
