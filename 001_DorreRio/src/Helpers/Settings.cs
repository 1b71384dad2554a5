/*
 * Keeps session and user state in Xamarin.Essentials Preferences behind static properties, so any
 * code can read or write it without an instance. Each key is its constant's name, taken with
 * nameof. Strings are stored as they are. Objects are turned into JSON by Newtonsoft.Json on set
 * and parsed again on every get, so each read returns a new copy, and edits to that copy are not
 * saved until the property is assigned again.
 */
using System;
using System.Collections.Generic;
using DorreRio.Core.Dtos;
using DorreRio.Models.Dtos;
using Newtonsoft.Json;
using Xamarin.Essentials;

namespace DorreRio.Helpers
{
    public static class Settings
    {
        /// <summary>
        /// nameof makes the stored key the text "TokenKey", so renaming the constant changes the
        /// key and leaves values saved under the old name unread.
        /// </summary>
        private const string TokenKey = nameof(TokenKey);
        public static string Token
        {
            get => Preferences.Get(TokenKey, string.Empty);
            set => Preferences.Set(TokenKey, value);
        }

        private const string UserManagerTokenKey = nameof(UserManagerTokenKey);
        public static string UserManagerToken
        {
            get => Preferences.Get(UserManagerTokenKey, string.Empty);
            set => Preferences.Set(UserManagerTokenKey, value);
        }

        private const string Language = nameof(Language);
        public static string AppLanguage
        {
            get => Preferences.Get(Language, string.Empty);
            set => Preferences.Set(Language, value);
        }

        private const string LoginResponseKey = nameof(LoginResponseKey);
        public static LoginResponse LoginResponse
        {
            // When nothing has been stored, the empty default string is parsed, which yields null
            // rather than an empty object.
            get => JsonConvert.DeserializeObject<LoginResponse>(Preferences.Get(LoginResponseKey, string.Empty));
            set => Preferences.Set(LoginResponseKey, JsonConvert.SerializeObject(value));
        }

        private const string UAPermissionKey = nameof(UAPermissionKey);
		public static UAPermission UAPermission
		{
			get => JsonConvert.DeserializeObject<UAPermission>(Preferences.Get(UAPermissionKey, string.Empty));
			set => Preferences.Set(UAPermissionKey, JsonConvert.SerializeObject(value));
		}

		private const string CurrentSeniorDateKey = nameof(CurrentSeniorDateKey);
		public static DateTime? CurrentSeniorDate
		{
			// ContainsKey is checked first so that an unset date reads as null instead of the
			// DateTime.MinValue fallback, and assigning null removes the key to keep that rule.
			get => Preferences.ContainsKey(CurrentSeniorDateKey) ? Preferences.Get(CurrentSeniorDateKey, DateTime.MinValue) : (DateTime?)null;
			set
			{
				if (value.HasValue)
					Preferences.Set(CurrentSeniorDateKey, value.Value);
				else
					Preferences.Remove(CurrentSeniorDateKey);
			}
		}

		private const string CurrentSeniorKey = nameof(CurrentSeniorKey);
		public static SeniorDetail CurrentSeniorDetail
		{
			get => JsonConvert.DeserializeObject<SeniorDetail>(Preferences.Get(CurrentSeniorKey, string.Empty));
			set => Preferences.Set(CurrentSeniorKey, JsonConvert.SerializeObject(value));
		}

        private const string UserProfileKey = nameof(UserProfileKey);
		public static UserProfile UserProfile
		{
			get => JsonConvert.DeserializeObject<UserProfile>(Preferences.Get(UserProfileKey, string.Empty));
			set => Preferences.Set(UserProfileKey, JsonConvert.SerializeObject(value));
		}
	}
}
