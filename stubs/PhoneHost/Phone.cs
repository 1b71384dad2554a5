// Stand-in for the phone and its Android platform head: sets up Xamarin.Forms' platform services,
// creates the application, starts it, and runs the main loop in place of the device's UI thread.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace PhoneHost
{
    public sealed partial class Phone
    {
        public const string DataFolderVariable = "DORRERIO_APP_DATA";

        private readonly MainLoop _loop;
        private readonly Screen _screen;
        private readonly List<string> _lines = new List<string>();

        private Phone(string dataFolder, string appFolder, MainLoop loop)
        {
            DataFolder = dataFolder;
            AppFolder = appFolder;
            _loop = loop;
            _screen = new Screen(loop, Print);
        }

        /// <summary>
        /// The phone started last.
        /// </summary>
        public static Phone Current { get; private set; }

        /// <summary>
        /// The phone's home ($HOME).
        /// </summary>
        public string DataFolder { get; }

        /// <summary>
        /// The app's own folder: MyDocuments, DataFolder/Documents.
        /// </summary>
        public string AppFolder { get; }

        public Application App { get; private set; }

        /// <summary>
        /// The page on top of the screen.
        /// </summary>
        public Page VisiblePage => _screen.VisiblePage;

        public bool HasQuit => _loop.HasQuit;

        /// <summary>
        /// Every line printed so far (pages shown, alerts, action sheets).
        /// </summary>
        public IReadOnlyList<string> Lines
        {
            get { lock (_lines) return _lines.ToArray(); }
        }

        /// <summary>
        /// $DORRERIO_APP_DATA, else ~/.dorrerio under the user's home.
        /// </summary>
        public static string DefaultDataFolder()
        {
            var folder = Environment.GetEnvironmentVariable(DataFolderVariable);
            if (!string.IsNullOrEmpty(folder)) return Path.GetFullPath(folder);
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".dorrerio");
        }

        /// <summary>
        /// Sets up the platform with dataFolder as the phone's home, creates the app on the
        /// calling thread and starts it. The calling thread is the main thread until RunUntil/Run
        /// pump on another one.
        /// </summary>
        public static Phone Start(string dataFolder, Func<Application> createApp)
        {
            Current?.Stop();
            dataFolder = Path.GetFullPath(dataFolder);
            Directory.CreateDirectory(dataFolder);
            // The app keeps its files in MyDocuments, on Linux $HOME/Documents unless the XDG
            // user-dirs config (under $XDG_CONFIG_HOME, else $HOME/.config) says otherwise.
            Environment.SetEnvironmentVariable("HOME", dataFolder);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", null);
            var appFolder = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments, Environment.SpecialFolderOption.DoNotVerify);
            Directory.CreateDirectory(appFolder);

            var loop = new MainLoop();
            var phone = new Phone(dataFolder, appFolder, loop);
            var services = new PhonePlatformServices(loop, Path.Combine(dataFolder, "IsolatedStorage"), phone.Print);
            Device.PlatformServices = services;
            Device.Info = new PhoneDeviceInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            Ticker.SetDefault(services.CreateTicker());
            DependencyService.RegisterSingleton<ISystemResourcesProvider>(new SystemResourcesProvider());
            RegisterAppServices(appFolder);

            Current = phone;
            loop.RunOnThisThread(() =>
            {
                phone.App = createApp();
                phone._screen.Attach(phone.App);
                phone.App.SendStart();
            });
            return phone;
        }

        /// <summary>
        /// Runs the main loop on the calling thread until condition is true (returns true), or
        /// the app quits or timeout passes (returns false).
        /// </summary>
        public bool RunUntil(Func<bool> condition, TimeSpan timeout)
        {
            return _loop.RunUntil(condition, timeout);
        }

        /// <summary>
        /// Runs the main loop until the app quits or Quit is called.
        /// </summary>
        public void Run()
        {
            _loop.RunUntil(() => false, Timeout.InfiniteTimeSpan);
        }

        /// <summary>
        /// Ends the main loop; callable from any thread.
        /// </summary>
        public void Quit()
        {
            _loop.Quit();
        }

        static partial void RegisterAppServices(string appFolder);

        private void Stop()
        {
            _loop.Quit();
            _screen.Detach();
        }

        private void Print(string line)
        {
            lock (_lines) _lines.Add(line);
            Console.WriteLine(line);
        }
    }
}
