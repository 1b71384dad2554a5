using DorreRio.Constants;
using System;
using System.Collections.Generic;
using AutoMapper;
using DorreRio.Bootstrap;
using DorreRio.Contracts.General;
using DorreRio.Models;
using DorreRio.Models.Dtos;
using Xamarin.Forms;

namespace DorreRio.Services.General
{
    public class SessionService : ISessionService
    {
        private readonly ISettingsService _settingsService;

        public IEnumerable<CallReportLocationConfigurationDto> CallReportLocationConfiguration { get; set; } = new List<CallReportLocationConfigurationDto>();

        private UserDto currentUser = new UserDto();
        private ApplicationConfigurationDto configuration = new ApplicationConfigurationDto();
        private ApplicationNamingSchemeDto namingScheme = new ApplicationNamingSchemeDto();

        public bool IsUserAuthenticated
        {
            // DestroySession clears the user field directly, so this is false after logout.
            get { return CurrentUser != null; }
        }

        public Uri ApiBaseUrl { get; private set; }

        public Uri ApiVNextBaseUrl { get; private set; }

        public UserDto CurrentUser
        {
            get => currentUser;
            set => SetUserValue(value);
        }

        public ApplicationConfigurationDto Configuration
        {
            get => configuration;
            set => SetConfigurationValue(value);
        }

        public ApplicationNamingSchemeDto NamingScheme
        {
            get => namingScheme;
            set => SetApplicationNamingSchemeValue(value);
        }


        public SessionService(ISettingsService settingsService)
        {
            _settingsService = settingsService;
        }

        /// <summary>
        /// A path containing "//" is treated as an absolute URI; any other path is resolved against
        /// ApiBaseUrl, which stays null until a configuration has been set.
        /// </summary>
        public Uri GetApiUri(string path)
        {
            if (!path.Contains("//"))
            {
                return new Uri(ApiBaseUrl, path);
            }
            return new Uri(ApiConstants.OnServer(path));
        }

        public Uri GetApiVNextUri(string path)
        {
            if (!path.Contains("//"))
            {
                return new Uri(ApiVNextBaseUrl, path);
            }
            return new Uri(ApiConstants.OnServer(path));
        }

        public void RefreshAuthenticationData(AuthenticationDto authentication)
        {
            if(authentication is null)
                return;
            
            var mapping = AppContainer.Resolve<IMapper>();
            // The user is set before the configuration, so "UserDataChanged" subscribers run while
            // the previous configuration and base URLs are still in place.
            CurrentUser = mapping.Map<UserDto>(authentication);
            Configuration = authentication.ApplicationConfiguration;
            NamingScheme = authentication.ApplicationNamingScheme;
            // Throws a NullReferenceException if ApplicationConfiguration is null, after the user
            // has already been replaced.
            CallReportLocationConfiguration = authentication.ApplicationConfiguration.CallReportLocationConfig;
        }

        public void DestroySession()
        {
            // The setters ignore null, so the fields and base URLs are cleared directly and no
            // messages are sent.
            currentUser = null;
            configuration = new ApplicationConfigurationDto();
            namingScheme = new ApplicationNamingSchemeDto();
            ApiBaseUrl = null;
            ApiVNextBaseUrl = null;
            CallReportLocationConfiguration = new List<CallReportLocationConfigurationDto>();
        }

        public void Logout()
        {
            // Sets all remember me variables to default
            _settingsService.UserRememberMeSetting = false;
            _settingsService.UserPasswordSetting = null;
            DestroySession();
        }

        private void SetUserValue(UserDto user)
        {
            // If the currentUser and new user object are the same or the new user object is null, simply return
            if (ReferenceEquals(user, CurrentUser) || user == null)
                return;

            currentUser = user;
            MessagingCenter.Send(this, "UserDataChanged", user);
        }

        private void SetConfigurationValue(ApplicationConfigurationDto applicationConfiguration)
        {
            // If the Config and new Config object are the same or the new Config object is null, simply return
            if (ReferenceEquals(applicationConfiguration, Configuration) || applicationConfiguration == null)
                return;

            configuration = applicationConfiguration;
            // The base URLs follow every accepted configuration, before subscribers are notified.
            ApiBaseUrl = applicationConfiguration.ApiUri;
            ApiVNextBaseUrl = applicationConfiguration.ApiUriVNext;
            MessagingCenter.Send(this, "AppConfigurationChanged");
        }

        private void SetApplicationNamingSchemeValue(ApplicationNamingSchemeDto namingScheme)
        {
            // If the naming scheme and new naming scheme object are the same or the new object is null, simply return
            if (ReferenceEquals(namingScheme, NamingScheme) || namingScheme == null)
                return;

            this.namingScheme = namingScheme;
            MessagingCenter.Send(this, "AppNamingConfigurationChanged");
        }
    }
}
