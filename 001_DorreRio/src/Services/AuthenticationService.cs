/*
 * Signs users in, either offline against the stored user and configuration or online against the
 * authentication endpoint. Both paths check location access, write a login log and refresh the
 * session. AuthenticateAsync chooses the offline path when a local user is active, not banned, not
 * deleted and needs no device registration. Otherwise it requires internet and goes online. The
 * online path also stores the user, its configuration and a first-sync record. The remember-me
 * methods replay saved credentials through the offline path. LogoutAsync stops the background
 * services before it clears the session and returns to the login page.
 */
using LanriZa.HttpClient;
using AutoMapper;
using DorreRio.Bootstrap;
using DorreRio.Contracts.Data;
using DorreRio.Contracts.General;
using DorreRio.Contracts.Repositories;
using DorreRio.Entities;
using DorreRio.Exceptions;
using DorreRio.Helpers;
using DorreRio.Models;
using DorreRio.Models.Dtos;
using DorreRio.Models.Requests;
using DorreRio.Models.Response;
using DorreRio.Constants;
using DorreRio.ViewModels;
using Microsoft.AppCenter.Analytics;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Microsoft.AppCenter;

namespace DorreRio.Services
{
    public class AuthenticationService : IAuthenticationService
    {
        private readonly Application _app;
        private readonly UserServices _userServices;
        private readonly IMapper _mapper;
        private readonly ILoginLogRepository _loginLogRepository;
        private readonly ISettingsService _settingsService;
        private readonly ISessionService _sessionService;
        private readonly SynchronizationServiceDateTimeService _syncInfoServices;
        private readonly IHttpClientService _httpClientService;

        public AuthenticationService(
            UserServices userServices,
            IMapper mapper,
            ILoginLogRepository loginLogRepository,
            ISettingsService settingsService,
            ISessionService sessionService,
            SynchronizationServiceDateTimeService syncInfoServices,
            IHttpClientService httpClientService
        )
        {
            _userServices = userServices;
            _mapper = mapper;
            _loginLogRepository = loginLogRepository;
            _settingsService = settingsService;
            _sessionService = sessionService;
            _syncInfoServices = syncInfoServices;
            _httpClientService = httpClientService;
            _app = Application.Current;
        }

        public bool IsUserAuthenticated()
        {
            return _sessionService.IsUserAuthenticated;
        }

        [Obsolete]
        public async Task<AuthenticationDto> AuthenticateAsync(string email, string password)
        {
            // An eligible local user is always checked offline; if the password does not match,
            // the offline check throws, and the online endpoint is not tried.
            var user = await _userServices.GetUserAsync(email).ConfigureAwait(true);
            if (user != null)
            {
                if (user.IsActive && !user.IsBanned && !user.IsDeleted && !user.RequireDeviceRegistration)
                {
                    return await AuthenticateOfflineAsync(email, password).ConfigureAwait(true);
                }
            }
            if (!ConnectivityService.HasInternetAccess)
            {
                throw new InternetUnreachableException();
            }

            return await AuthenticateOnlineAsync(email, password, true).ConfigureAwait(true);
        }

        [Obsolete]
        public async Task<AuthenticationDto> AuthenticateOnlineAsync(string email, string password, bool addToLocalDatabase = true)
        {
            // A fresh GUID is sent as AuthUuid with every attempt.
            var uuid = Guid.NewGuid();
            var applicationDetails = _mapper.Map<ApplicationDetailRequest>(ApplicationInformationService.GetApplicationDetails());

            var authenticationRequest = new AuthenticationRequest
            {
                AuthUuid = uuid,
                EmailAddress = email,
                Password = password,
                ApplicationDetails = applicationDetails
            };

            var uri = new Uri(ApiConstants.AuthenticationEndPoint);

            var authResponse = await _httpClientService.PostAsync<AuthenticationResponse>(uri, authenticationRequest).ConfigureAwait(true);

            if (authResponse == null)
                throw new InvalidResponseException(uri);

            // The flags are checked in this order, so the first match decides the exception: ban,
            // then device registration, then failed credentials, then denial; a null message falls
            // back to the default text.
            if (authResponse.IsBanned)
                throw new UserBannedException(authResponse.BanMessage ?? "This account is banned");
            if (authResponse.RequireDeviceRegistration)
                throw new DeviceRegistrationRequiredException(authResponse.DeviceRegistrationMessage ?? "Device registration required");
            if (!authResponse.IsAuthenticated)
                throw new InvalidCredentialsException(authResponse.Message ?? "Invalid Username or Password");
            if (authResponse.DenyAuthentication)
                throw new AuthenticationDenyException(authResponse.AuthenticationMessage ?? "Authentication denied by Administrator");

            // A message that accompanies a successful sign-in is shown in a dialog, but sign-in
            // continues.
            if (authResponse.AuthenticationMessage != null)
            {
                var messageService = AppContainer.Resolve<IDialogService>();
                messageService.ShowMessageBox(authResponse.AuthenticationMessage, "Authentication");
            }

            if (addToLocalDatabase)
            {
                var authEntity = _mapper.Map<AuthenticationEntity>(authResponse);
                await _userServices.AddUserWithConfigurationAsync(authEntity);

                // A sync record with IsFirstSync true is written for the user on each online
                // sign-in that stores locally.
                await _syncInfoServices.AddNewSyncInfoAsync(new SynchronizationServiceDateTime
                {
                    EmailAddress = authEntity.EmailAddress,
                    UserSync = DateTime.Now,
                    IsFirstSync = true,
                });

                // This can throw GeoLocationPermisisonException after the user has already been
                // stored locally.
                var storeLocation = await EnsureLocationServiceIsEnabledAndPermissionGranted(authEntity);

                // The server's LoginLogUuid is passed on, which controls whether
                // AddLoginLogIfRequired writes a local log.
                AddLoginLogIfRequired(storeLocation, authEntity, authResponse.LoginLogUuid);
            }

            var authDto = _mapper.Map<AuthenticationDto>(authResponse);
            // AppUserId comes from the local user store, not from the server response.
            authDto.AppUserId = (int)await _userServices.GetAppUserIdAsync(authResponse.EmailAddress);
            _sessionService.RefreshAuthenticationData(authDto);
            return authDto;
        }

        [Obsolete]
        public async Task<AuthenticationDto> AuthenticateOfflineAsync(string email, string password)
        {
            var authEntity = await _userServices.GetUserWithConfigurationAsync(email);

            if (authEntity == null)
            {
                throw new InvalidCredentialsException();
            }

            // The stored password is compared by plain equality; a missing user and a wrong
            // password raise the same exception.
            if (authEntity.Password != password)
            {
                throw new InvalidCredentialsException();
            }

            // The status checks run in this order: inactive, banned, deleted, device registration
            // required.
            if (!authEntity.IsActive)
            {
                throw new UserInactiveException(authEntity.BanMessage);
            }

            if (authEntity.IsBanned)
            {
                throw new UserBannedException(authEntity.BanMessage);
            }

            if (authEntity.IsDeleted)
            {
                throw new UserDeletedException();
            }

            if (authEntity.RequireDeviceRegistration)
            {
                throw new DeviceRegistrationRequiredException(authEntity.DeviceRegistrationMessage);
            }

            var storeLocation = await EnsureLocationServiceIsEnabledAndPermissionGranted(authEntity);

            // No uuid is passed, so the default empty string makes AddLoginLogIfRequired always
            // write a log with a new GUID.
            AddLoginLogIfRequired(storeLocation, authEntity);

            var authDto = _mapper.Map<AuthenticationDto>(authEntity);
            authDto.AppUserId = (int)await _userServices.GetAppUserIdAsync(authEntity.EmailAddress);
            _sessionService.RefreshAuthenticationData(authDto);
            return authDto;
        }
        [Obsolete]
        public async Task LogoutAsync()
        {
            // Interval sync, notifications, app sync and location listening are all stopped before
            // the session is cleared and the login page is shown.
            AppContainer.Resolve<ISynchronizationService>().StopIntervalSynchronization();
            AppContainer.Resolve<AppNotificationServices>().StopNotificationService();
            SyncAppService.Instance.StopSynchronizing();
            await GeoLocationHelper.Instance.StopListening();
            _sessionService.Logout();
            await AppContainer.Resolve<INavigationService>().NavigateToAsync<LoginViewModel>().ConfigureAwait(false);
        }
        [Obsolete]
        public async Task<bool> CanAuthenticateViaRememberMe()
        {
            try
            {
                var userRememberMeSetting = _settingsService.UserRememberMeSetting;
                if (userRememberMeSetting != true) return false;

                var userEmailAddress = _settingsService.UserEmailSetting;
                var userPassword = _settingsService.UserPasswordSetting;

                if (string.IsNullOrEmpty(userEmailAddress) || string.IsNullOrEmpty(userPassword))
                    return false;

                // This performs a full offline sign-in, so a true result also means the session
                // was refreshed and a login log was written.
                var authResult = await AuthenticateOfflineAsync(userEmailAddress, userPassword);

                if (authResult == null) return false;
                // On Android, with geolocation enabled, the result is also false when location is
                // off or permission is missing; any exception gives false.
                if (DeviceInfo.Platform == DevicePlatform.Android && authResult.ApplicationConfiguration.IsGeoLocationEnabled)
                {
                    if (!GeoLocationHelper.Instance.IsLocationEnabled() || !await GeoLocationHelper.Instance.IsLocationPermissionGranted())
                        return false;
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        [Obsolete]
        public async Task AuthenticateViaRememberMe()
        {
            // A null remember-me setting counts as false; exceptions from the offline sign-in
            // reach the caller.
            var userRememberMeSetting = _settingsService.UserRememberMeSetting ?? false;
            var userEmailAddress = _settingsService.UserEmailSetting;
            var userPassword = _settingsService.UserPasswordSetting;

            if (!userRememberMeSetting || string.IsNullOrEmpty(userEmailAddress) || string.IsNullOrEmpty(userPassword))
                return;

            await AuthenticateOfflineAsync(userEmailAddress, userPassword).ConfigureAwait(false);
        }

        [Obsolete]
        private async Task<bool> EnsureLocationServiceIsEnabledAndPermissionGranted(AuthenticationEntity authEntity)
        {
            if (authEntity == null || authEntity.ApplicationConfiguration == null)
                return false;

            // False means coordinates should not be recorded: there is no configuration,
            // geolocation is disabled, or the platform is iOS. True means location is on and
            // allowed.
            if (!authEntity.ApplicationConfiguration.IsGeoLocationEnabled || Device.RuntimePlatform == Device.iOS)
                return false;

            var locationEnabledAndAllowed = await GeoLocationHelper.Instance.IsLocationEnabledAndAllowed();

            if (!locationEnabledAndAllowed)
                throw new GeoLocationPermisisonException();

            return true;
        }

        [Obsolete]
        private async Task AddLoginLogIfRequired(bool storeLocation, AuthenticationEntity authEntity, string loginLogUuid = "")
        {
            // The method returns early only when location is not stored and the server gave a
            // uuid. Example: online with geolocation off writes nothing, online with geolocation
            // on writes a log with the server uuid and coordinates, and offline always writes.
            if (!storeLocation && !string.IsNullOrEmpty(loginLogUuid)) return;

            var timeManagementService = AppContainer.Resolve<AppTimeManagementService>();

            var loginLogDto = new LoginLogDto
            {
                EmailAddress = authEntity.EmailAddress,
                LoginLogUuid = loginLogUuid,
                CreatedAt = DateTime.Now,
                CalculatedCreatedAt = timeManagementService.GetCalculatedDateTime()
            };
            if (storeLocation)
            {

                var location = await GeoLocationHelper.Instance.GetPositionAsync();
                // A null position leaves the coordinates and the mock flag unset.
                if (location != null)
                {
                    loginLogDto.LoginLatitude = location.Latitude;
                    loginLogDto.LoginLongitude = location.Longitude;
                    loginLogDto.IsMockLocation = location.IsFromMockProvider;
                }
            }

            // Application details are attached only when the uuid is generated here.
            if (string.IsNullOrEmpty(loginLogUuid))
            {
                loginLogDto.LoginLogUuid = Guid.NewGuid().ToString();
                loginLogDto.ApplicationDetails = ApplicationInformationService.GetApplicationDetails();
            }
            var loginLogEntity = _mapper.Map<LoginLogEntity>(loginLogDto);

            await _loginLogRepository.AddWithChildrenAsync(loginLogEntity, true);

            // The upload is triggered at once when online; otherwise only the local copy is
            // written.
            if (ConnectivityService.HasInternetAccess)
            {
                SyncAppService.Instance.SyncLoginLogAsync();
            }
        }
    }
}
