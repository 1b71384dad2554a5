// Stand-in for the Xamarin.Essentials package: opening addresses in other apps. Nothing opens
// here; the address is noted (LastOpened) and written to the console.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum BrowserLaunchMode
    {
        External
    }

    public static class Launcher
    {
        public static string LastOpened { get; private set; }

        public static Task OpenAsync(string uri)
        {
            LastOpened = uri;
            Console.WriteLine($"[Launcher] open {uri}");
            return Task.CompletedTask;
        }

        public static Task OpenAsync(Uri uri) => OpenAsync(uri?.ToString());
    }

    public static class Browser
    {
        public static string LastOpened { get; private set; }

        public static Task OpenAsync(string uri, BrowserLaunchMode launchMode)
        {
            LastOpened = uri;
            Console.WriteLine($"[Browser] open {uri} ({launchMode})");
            return Task.CompletedTask;
        }
    }
}
