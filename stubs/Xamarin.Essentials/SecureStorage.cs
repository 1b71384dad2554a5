// Stand-in for the Xamarin.Essentials package: SecureStorage, kept in securestorage.json in the
// app's folder (the phone's keystore is not here). Tasks complete at once, so callers may block.
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class SecureStorage
    {
        private static readonly KeyValueFile Store = new KeyValueFile("securestorage.json");

        public static Task<string> GetAsync(string key) => Task.FromResult(Store.Read(key));

        public static Task SetAsync(string key, string value)
        {
            Store.Write(key, value);
            return Task.CompletedTask;
        }

        public static bool Remove(string key) => Store.Remove(key);
    }
}
