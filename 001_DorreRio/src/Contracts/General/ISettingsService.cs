/*
 * Declares key-value settings storage with stored email, password and remember-me values, and
 * typed SetItem/GetItem overloads for bool, double, int, float, long, string and DateTime.
 */
using System;

namespace DorreRio.Contracts.General
{
    public interface ISettingsService
    {
        string UserEmailSetting { get; set; }
        string UserPasswordSetting { get; set; }
        bool? UserRememberMeSetting { get; set; }

        void SetItem(string key, bool value);
        void SetItem(string key, double value);
        void SetItem(string key, int value);
        void SetItem(string key, float value);
        void SetItem(string key, long value);
        void SetItem(string key, string value);
        void SetItem(string key, DateTime value);

        void RemoveItem(string key);

        /// <summary>
        /// Each GetItem overload takes a default of its own type, and the type of that default
        /// selects which overload, and so which value type, is read.
        /// </summary>
        bool GetItem(string key, bool defaultValue);
        double GetItem(string key, double defaultValue);
        int GetItem(string key, int defaultValue);
        float GetItem(string key, float defaultValue);
        long GetItem(string key, long defaultValue);
        string GetItem(string key, string defaultValue);
        DateTime GetItem(string key, DateTime defaultValue);
    }
}
