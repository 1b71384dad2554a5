// Stand-in for the Xamarin.Essentials package: AppInfo, read from the app's assembly (DorreRio
// when loaded, else the entry assembly).
using System;
using System.Linq;
using System.Reflection;

namespace Xamarin.Essentials
{
    public static class AppInfo
    {
        public static string PackageName => AppAssembly.GetName().Name;

        public static string VersionString => AppVersion.ToString(3);

        public static string BuildString => AppVersion.Revision.ToString();

        private static Version AppVersion => AppAssembly.GetName().Version ?? new Version(1, 0, 0, 0);

        private static Assembly AppAssembly =>
            AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == "DorreRio")
            ?? Assembly.GetEntryAssembly()
            ?? typeof(AppInfo).Assembly;
    }
}
