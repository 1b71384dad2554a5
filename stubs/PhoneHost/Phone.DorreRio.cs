// Stand-in for the DorreRio Android head's start: its DependencyService classes and `new App()`.
using DorreRio.Dependencies;
using PhoneHost.Dependencies;
using Xamarin.Forms;

namespace PhoneHost
{
    public sealed partial class Phone
    {
        /// <summary>
        /// Starts DorreRio on a phone whose home is dataFolder.
        /// </summary>
        public static Phone Start(string dataFolder)
        {
            return Start(dataFolder, () => new DorreRio.App());
        }

        static partial void RegisterAppServices(string appFolder)
        {
            var information = new ApplicationInformation(appFolder);
            DependencyService.RegisterSingleton<INativeClock>(new NativeClock());
            DependencyService.RegisterSingleton<IApplicationInformation>(information);
            DependencyService.RegisterSingleton<IAppVersion>(new AppVersion(information));
            DependencyService.RegisterSingleton<IFileManager>(new FileManager(appFolder));
            DependencyService.RegisterSingleton<IStatusBarService>(new StatusBarService());
        }
    }
}
