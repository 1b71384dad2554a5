// Stand-in for the Xamarin.Essentials package: Preferences, kept in preferences.json in the
// app's folder. Values are stored as invariant-culture text.
using System;
using System.Globalization;

namespace Xamarin.Essentials
{
    /// <summary>
    /// There is no Clear and no sharedName overload as in Essentials, and every key shares the one
    /// file.
    /// </summary>
    public static class Preferences
    {
        private static readonly KeyValueFile Store = new KeyValueFile("preferences.json");
        private static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

        public static bool ContainsKey(string key) => Store.Contains(key);

        public static void Remove(string key) => Store.Remove(key);

        public static string Get(string key, string defaultValue) => Store.Read(key) ?? defaultValue;

        public static bool Get(string key, bool defaultValue) =>
            bool.TryParse(Store.Read(key), out var value) ? value : defaultValue;

        public static int Get(string key, int defaultValue) =>
            int.TryParse(Store.Read(key), NumberStyles.Integer, Invariant, out var value) ? value : defaultValue;

        public static long Get(string key, long defaultValue) =>
            long.TryParse(Store.Read(key), NumberStyles.Integer, Invariant, out var value) ? value : defaultValue;

        public static double Get(string key, double defaultValue) =>
            double.TryParse(Store.Read(key), NumberStyles.Float, Invariant, out var value) ? value : defaultValue;

        public static float Get(string key, float defaultValue) =>
            float.TryParse(Store.Read(key), NumberStyles.Float, Invariant, out var value) ? value : defaultValue;

        public static DateTime Get(string key, DateTime defaultValue) =>
            DateTime.TryParse(Store.Read(key), Invariant, DateTimeStyles.RoundtripKind, out var value) ? value : defaultValue;

        public static void Set(string key, string value)
        {
            // A null value removes the key.
            if (value == null)
            {
                Store.Remove(key);
                return;
            }
            Store.Write(key, value);
        }

        public static void Set(string key, bool value) => Store.Write(key, value.ToString(Invariant));

        public static void Set(string key, int value) => Store.Write(key, value.ToString(Invariant));

        public static void Set(string key, long value) => Store.Write(key, value.ToString(Invariant));

        public static void Set(string key, double value) => Store.Write(key, value.ToString("R", Invariant));

        public static void Set(string key, float value) => Store.Write(key, value.ToString("R", Invariant));

        public static void Set(string key, DateTime value) => Store.Write(key, value.ToString("O", Invariant));
    }
}
