// Stand-in for the Xamarin.Essentials package: the app's folder and the key/value files kept in
// it for Preferences and SecureStorage.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace Xamarin.Essentials
{
    internal static class AppFolder
    {
        // Read on each call: the phone host points HOME at a per-run folder. Without DoNotVerify
        // the path is empty until the folder exists.
        public static string Path
        {
            get
            {
                var path = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments, Environment.SpecialFolderOption.DoNotVerify);
                Directory.CreateDirectory(path);
                return path;
            }
        }
    }

    /// <summary>A JSON file of string values in the app's folder.</summary>
    internal sealed class KeyValueFile
    {
        private static readonly object Gate = new object();
        private readonly string _fileName;

        public KeyValueFile(string fileName)
        {
            _fileName = fileName;
        }

        public string Read(string key)
        {
            lock (Gate)
            {
                return Load().TryGetValue(key, out var value) ? value : null;
            }
        }

        public bool Contains(string key)
        {
            lock (Gate)
            {
                return Load().ContainsKey(key);
            }
        }

        public void Write(string key, string value)
        {
            lock (Gate)
            {
                var values = Load();
                values[key] = value;
                Save(values);
            }
        }

        public bool Remove(string key)
        {
            lock (Gate)
            {
                var values = Load();
                var removed = values.Remove(key);
                Save(values);
                return removed;
            }
        }

        private string FilePath => System.IO.Path.Combine(AppFolder.Path, _fileName);

        private Dictionary<string, string> Load()
        {
            var path = FilePath;
            return File.Exists(path)
                ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) ?? new Dictionary<string, string>()
                : new Dictionary<string, string>();
        }

        private void Save(Dictionary<string, string> values)
        {
            File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
        }
    }
}
