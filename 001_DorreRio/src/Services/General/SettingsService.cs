/*
 * Keeps app settings on the device through Xamarin.Essentials Preferences, using typed SetItem and
 * GetItem overloads keyed by string, and builds the email, password and remember-me settings on
 * top of them. Only the password goes to SecureStorage, whose asynchronous calls are waited on
 * synchronously so the property can stay synchronous.
 */
using DorreRio.Contracts.General;
using Xamarin.Essentials;

namespace DorreRio.Services.General
{
    public class SettingsService : ISettingsService
    {
        public void SetItem(string key, bool value)
        {
            Preferences.Set(key, value);
        }
        public void SetItem(string key, double value)
        {
            Preferences.Set(key, value);
        }
        public void SetItem(string key, int value)
        {
            Preferences.Set(key, value);
        }
        public void SetItem(string key, float value)
        {
            Preferences.Set(key, value);
        }
        public void SetItem(string key, long value)
        {
            Preferences.Set(key, value);
        }
        public void SetItem(string key, string value)
        {
            Preferences.Set(key, value);
        }
        
        public void SetItem(string key, System.DateTime value)
        {
            Preferences.Set(key, value);
        }

        public void RemoveItem(string key)
        {
            Preferences.Remove(key);
        }

        public bool GetItem(string key, bool defaultValue)
        {
            return Preferences.Get(key, defaultValue);
        }

        public double GetItem(string key, double defaultValue)
        {
            return Preferences.Get(key, defaultValue);
        }

        public int GetItem(string key, int defaultValue)
        {
            return Preferences.Get(key, defaultValue);
        }
        public float GetItem(string key, float defaultValue)
        {
            return Preferences.Get(key, defaultValue);
        }

        public long GetItem(string key, long defaultValue)
        {
            return Preferences.Get(key, defaultValue);
        }

        /// <summary>
        /// A missing key returns the given default, which is empty when none is passed.
        /// </summary>
        public string GetItem(string key, string defaultValue = "")
        {
            return Preferences.Get(key, defaultValue);
        }
        
        public System.DateTime GetItem(string key, System.DateTime defaultValue)
        {
            if (defaultValue == default(System.DateTime))
            {
                defaultValue = System.DateTime.MinValue;
            }
            return Preferences.Get(key, defaultValue);
        }

        public string UserEmailSetting
        {
            get => GetItem("Email", string.Empty);
            set => SetItem("Email", value);
        }
        /// <summary>
        /// Reads SecureStorage first; when it has no value, a password found under the same key in
        /// Preferences is copied into SecureStorage and removed from Preferences, so later reads
        /// take the first branch. Returns empty when neither store has a value.
        /// </summary>
        public string UserPasswordSetting
        {
            get
            {
                var password = SecureStorage.GetAsync("Password").GetAwaiter().GetResult();
                if (password != null)
                    return password;

                var storedPassword = GetItem("Password", string.Empty);
                if (!string.IsNullOrEmpty(storedPassword))
                {
                    SecureStorage.SetAsync("Password", storedPassword).GetAwaiter().GetResult();
                    RemoveItem("Password");
                }
                return storedPassword;
            }
            set
            {
                // The Preferences copy is always removed; null deletes the secure entry, as Logout
                // does, and any other value replaces it.
                RemoveItem("Password");
                if (value == null)
                    SecureStorage.Remove("Password");
                else
                    SecureStorage.SetAsync("Password", value).GetAwaiter().GetResult();
            }
        }
        /// <summary>
        /// A null assignment is stored as false, so the getter always returns a value and never
        /// null.
        /// </summary>
        public bool? UserRememberMeSetting
        {
            get => GetItem("RememberMe", false);
            set => SetItem("RememberMe", value.GetValueOrDefault());
        }
    }
}
