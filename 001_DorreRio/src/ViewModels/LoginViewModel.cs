/*
 * Drives the login screen: it holds the entered email, password and remember-me flag, and the
 * login command runs a fixed chain of checks before navigating to the app shell. The chain
 * validates the inputs, authenticates, initializes the time management service with the email the
 * server returned, checks the device time against the server, and checks the location policy. Any
 * failed step shows a dialog, re-enables the command and stops the chain. Only after every check
 * passes are the credentials and remember-me flag written to settings. The constructor reads the
 * stored email back to prefill the form.
 */
using Autofac;
using AutoMapper;
using DorreRio.Contracts.Data;
using DorreRio.Contracts.General;
using DorreRio.Exceptions;
using DorreRio.Helpers;
using DorreRio.Models;
using DorreRio.Services;
using DorreRio.Views;
using Microsoft.AppCenter.Crashes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace DorreRio.ViewModels
{
    public class LoginViewModel : BaseViewModel
    {
        private string emailAddress;
        private string password;
        private bool isRememberMe;
        private bool canLoginViaFingerPrint;
        private ICommand loginCommand;
        private ICommand fingerPrintLoginCommand;

        public string EmailAddress
        {
            get => emailAddress;
            set => SetProperty(ref emailAddress, value);
        }

        public string Password
        {
            get => password;
            set => SetProperty(ref password, value);
        }

        public bool IsRememberMe
        {
            get => isRememberMe;
            set => SetProperty(ref isRememberMe, value);
        }

        public bool CanLoginViaFingerPrint
        {
            get => canLoginViaFingerPrint;
            set => SetProperty(ref canLoginViaFingerPrint, value);
        }

        /// <summary>
        /// The command is created on first access and reused afterwards. It is built without a
        /// canExecute delegate, so LoginAction reports busy state through CanLoginCommandExecute
        /// instead.
        /// </summary>
        [Obsolete]
        public ICommand LoginCommand => loginCommand ?? (loginCommand = new Command(LoginAction));
        public ICommand FingerPrintLoginCommand => fingerPrintLoginCommand ?? (fingerPrintLoginCommand = new Command(FingerPrintLoginAction));

        private readonly IDialogService _dialogService;
        private readonly ISessionService _sessionService;
        private readonly ISettingsService _settingsService;
        private readonly IAuthenticationService _authenticationService;
        private readonly IMapper _mapper;
        private readonly AppTimeManagementService _timeManagementService;

        public LoginViewModel(
            IMapper mapper,
            IAuthenticationService authenticationService,
            AppTimeManagementService timeManagementService,
            IDialogService dialogService,
            ISessionService sessionService,
            INavigationService navigationService,
            ISettingsService settingsService) : base(navigationService)
        {
            this._dialogService = dialogService;
            this._sessionService = sessionService;
            this._settingsService = settingsService;
            this._authenticationService = authenticationService;

            this._sessionService = sessionService;
            this._mapper = mapper;
            this._timeManagementService = timeManagementService;

            // Set Settings
            if (!string.IsNullOrEmpty(_settingsService.UserEmailSetting))
            {
                // Prefills the email saved by SetRememberMe after an earlier successful login; a
                // null or empty stored value leaves the field untouched.
                EmailAddress = _settingsService.UserEmailSetting;
            }
        }

        public override Task InitializeAsync()
        {
            InitializeFingerPrintLogin();

            return Task.CompletedTask;
        }

        /// <summary>
        /// Starts true. LoginAction clears it for the length of an attempt and sets it back on
        /// every failure path, so a bound button can be disabled while the attempt runs. On success
        /// it stays false because the app navigates away.
        /// </summary>
        private bool canLoginCommandExecute = true;
        public bool CanLoginCommandExecute
        {
            get { return canLoginCommandExecute; }
            set { SetProperty(ref canLoginCommandExecute, value); }
        }


        /// <summary>
        /// Log in account.
        /// </summary>
        [Obsolete]
        private async void LoginAction()
        {
            // Cleared before any awaited work starts, so the disabled state is visible for the
            // whole attempt.
            CanLoginCommandExecute = false;

            if (!ValidateModel())
            {
                CanLoginCommandExecute = true;
                return;
            }

            // Null means authentication failed for some reason, and AuthenticateAsync has already
            // shown the matching error dialog.
            var authDto = await this.AuthenticateAsync();

            if (authDto == null)
            {
                CanLoginCommandExecute = true;
                return;
            }

            // Uses the email from the server reply rather than the typed address, and runs before
            // ValidateServerTimeAsync reads IsTimeValid from the same service.
            await _timeManagementService.Initialize(authDto.EmailAddress);

            if (!await ValidateServerTimeAsync())
            {
                CanLoginCommandExecute = true;
                return;
            }

            if (!await ValidateLocationPolicy())
            {
                CanLoginCommandExecute = true;
                return;
            }

            // Settings are written only after every check passes, so a failed attempt never
            // overwrites the stored email, password or remember-me flag.
            SetRememberMe();

            await _navigationService.NavigateToAsync<AppShellViewModel>().ConfigureAwait(false);
        }

        private void FingerPrintLoginAction()
        {

        }

        private void InitializeFingerPrintLogin()
        {

        }

        #region Input Validation

        /// <summary>
        /// Collects every missing-field message before showing anything, so both problems appear in
        /// one dialog. With both fields blank, the dialog shows the email message and the password
        /// message on two lines. Whitespace-only input counts as missing. Returns true only when no
        /// message was collected.
        /// </summary>
        private bool ValidateModel()
        {
            List<string> validationErrors = new List<string>();

            if (string.IsNullOrWhiteSpace(this.EmailAddress))
            {
                validationErrors.Add("Email address can't be null");
            }

            if (string.IsNullOrWhiteSpace(this.Password))
            {
                validationErrors.Add("Password can't be null");
            }

            if (validationErrors.Any())
            {
                _dialogService.ShowError(
                    string.Join(Environment.NewLine, validationErrors), 
                    "Validation errors",
                    "Ok");
            }

            return !validationErrors.Any();
        }

        /// <summary>
        /// Calls the authentication service with the backing fields and turns each known failure
        /// into its own dialog. authDto is assigned only when the call returns, so every caught
        /// exception leaves it null. A null reply is turned into InvalidCredentialsException, so it
        /// shares the invalid-credentials dialog.
        /// </summary>
        private async Task<AuthenticationDto> AuthenticateAsync()
        {
            AuthenticationDto authDto = null;

                try
                {
                    authDto = await _authenticationService.AuthenticateAsync(emailAddress, password);

                    if (authDto == null)
                        throw new InvalidCredentialsException();
                }
                catch (InvalidCredentialsException)
                {
                    _dialogService.ShowError(
                        "Invalid Username or Password",
                        "Invalid Credentials",
                        "Ok");
                }
                catch (UserInactiveException)
                {
                    // Inactive and deleted accounts get the same message text as wrong
                    // credentials.
                    _dialogService.ShowError(
                        "Invalid Username or Password",
                        "Invalid Credentials",
                        "Ok");
                }
                catch (UserDeletedException)
                {
                    _dialogService.ShowError(
                        "Invalid Username or Password",
                        "Incorrect Credentials",
                        "Ok");
                }
                catch (InternetUnreachableException)
                {
                    _dialogService.ShowError(
                        "An active internet connection is required for first time login",
                        "Internet Unavailable",
                        "Ok");
                }
                catch (UserBannedException ex)
                {
                    // The exception's message is shown first; the fixed suspension text is used
                    // only when Message is null.
                    _dialogService.ShowError(
                        ex.Message ?? "This user account is Suspended, please contact your manager",
                        "Account Suspended",
                        "Ok");
                }
                catch (DeviceRegistrationRequiredException ex)
                {
                    // The device id is appended to whichever text is chosen, giving e.g. the fixed
                    // text followed by " Your device Id is: " and the id.
                    _dialogService.ShowError(
                        (ex.Message ?? "This account requires to be registered with this device, " +
                        "please contact your manager.") +
                        $" Your device Id is: {ApplicationInformationService.GetApplicationDetails().DeviceId}",
                        "Device Registration Required",
                        "Ok");
                }
                catch (GeoLocationPermisisonException)
                {
                }
                catch (InvalidResponseException)
                {
                    _dialogService.ShowError(
                        "Unable to connect to the authentication server" +
                        Environment.NewLine +
                        "Make sure your internet connection is working properly then try again",
                        "Authentication server Unreachable",
                        "Ok");
                }
                catch (AuthenticationDenyException ex)
                {
                    _dialogService.ShowError(
                        ex.Message,
                        "Authentication Denied",
                        "Ok");
                }
                catch (Exception ex)
                {
                    // Any other exception shows a generic dialog with the installed app version
                    // from Xamarin.Essentials, and is reported to App Center through
                    // Crashes.TrackError.
                    _dialogService.ShowError(
                        "Unexpected error occured, please contact administrator, " +
                        $"{Environment.NewLine}your app version is {AppInfo.VersionString}",
                         "Unknown error occured",
                        "Ok");

                    Crashes.TrackError(ex);
                }

            return authDto;
        }

        /// <summary>
        /// Validate server time and try sync if require.
        /// </summary>
        /// <returns>True/False</returns>
        private async Task<bool> ValidateServerTimeAsync()
        {
            // A valid time skips all network work. Otherwise the order is: require internet, sync,
            // then read IsTimeValid again, because the synced time can still fall outside the
            // allowed offset.
            if (_timeManagementService.IsTimeValid)
                return true;

            if(!ConnectivityService.HasInternetAccess)
            {
                await _dialogService.ShowError(
                        "An active internet connection is required to sync Date/Time with server",
                        "Active internet connection required",
                        "Ok");

                return false;
            }

            // A failed sync shows the same message as having no connection.
            if (!await _timeManagementService.SyncServerTime())
            {
                
                await _dialogService.ShowError(
                    "An active internet connection is required to sync Date/Time with server",
                    "Active internet connection required",
                    "Ok");

                return false;
            }

            if (_timeManagementService.IsTimeValid)
                return true;

            // Reached only when the sync succeeded but the time is still outside the allowed
            // offset.
            await _dialogService.ShowError(
                            "Datetime is out of allowed offset make sure your device DateTime is correct. " +
                            Environment.NewLine +
                            "If problem persist please contact your manager or Pridarix Team to resolve this issue",
                            "Active internet connection required",
                            "Ok");

            return false;
        }

        /// <summary>
        /// Validates the location policy, if enforced.
        /// </summary>
        /// <returns>True/False for validation result</returns>
        [Obsolete]
        private async Task<bool> ValidateLocationPolicy()
        {
            // The check applies only on Android and only when the session configuration enables
            // geolocation; in every other case the method returns true without asking the helper.
            // The variable first holds whether the policy applies, and is then narrowed to whether
            // location is unavailable.
            bool locationIsRequiredAndNotEnabled =
                    DeviceInfo.Platform == DevicePlatform.Android &&
                    _sessionService.Configuration.IsGeoLocationEnabled;

            // ConfigureAwait(true) resumes on the captured context, so the dialog below is raised
            // from that context.
            if (locationIsRequiredAndNotEnabled)
                locationIsRequiredAndNotEnabled = !await
                       GeoLocationHelper.Instance.IsLocationEnabledAndAllowed().ConfigureAwait(true);

            if (locationIsRequiredAndNotEnabled)
            {
                _dialogService.ShowError(
                    "Location service is required, it must be enabled and permission granted",
                    "Location service error",
                    "Ok");

                return false;
            }

            return true;
        }

        /// <summary>
        /// Sets the remember me.
        /// </summary>
        private void SetRememberMe()
        {
            // All three values are saved whatever IsRememberMe holds; the flag is stored alongside
            // them.
            _settingsService.UserRememberMeSetting = IsRememberMe;
            _settingsService.UserEmailSetting = EmailAddress;
            _settingsService.UserPasswordSetting = Password;
        }

        #endregion
    }
}
