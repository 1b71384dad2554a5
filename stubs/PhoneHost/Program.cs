// Stand-in for the phone's launcher: starts DorreRio in its data folder ($DORRERIO_APP_DATA, else
// ~/.dorrerio) and runs until the app quits or Ctrl+C.
using System;

namespace PhoneHost
{
    internal static class Program
    {
        private static void Main()
        {
            var phone = Phone.Start(Phone.DefaultDataFolder());
            Console.CancelKeyPress += (sender, e) =>
            {
                e.Cancel = true;
                phone.Quit();
            };
            phone.Run();
        }
    }
}
