/*
 * Drives the password-change screen. The three bound password fields are checked locally first.
 * Only then is a request posted to the change-password endpoint, carrying the old and new password
 * plus the signed-in user's email. Connectivity is checked before posting, the outcome is reported
 * through dialogs, and a successful change also navigates back.
 */
using DorreRio.Constants;
using DorreRio.Contracts.General;
using DorreRio.Models;
using DorreRio.Services;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace DorreRio.ViewModels.Setting
{
    public class SettingPasswordChangeViewModel : BaseViewModel
    {
        private readonly ISessionService _sessionService;
        private readonly IDialogService _dialogService;

        private string oldPassword;
        private string newPassword;
        private string confirmPassword;

        private ICommand changeTapCommand;
        private ICommand navigateBackCommand;

        public string OldPassword
        {
            get => oldPassword;
            set => SetProperty(ref oldPassword, value);
        }

        public string NewPassword
        {
            get => newPassword;
            set => SetProperty(ref newPassword, value);
        }

        public string ConfirmPassword
        {
            get => confirmPassword;
            set => SetProperty(ref confirmPassword, value);
        }

        /// <summary>
        /// Commands are created lazily on first read and cached, so the bound view always gets the
        /// same instance.
        /// </summary>
        public ICommand ChangeTapCommand => changeTapCommand ??= new Command(ChangeTapAction);
        public ICommand NavigateBackCommand => navigateBackCommand ??= new Command(NavigateBackAction);

        public SettingPasswordChangeViewModel(
            INavigationService navigationService, ISessionService sessionService,
            IDialogService dialogService) : base(navigationService)
        {
            _sessionService = sessionService;
            _dialogService = dialogService;
            Title = "Change Password";
        }

        private void ChangeTapAction()
        {
            if(!ValidateData())
                return;

            var passwordChangeRequest = new PasswordChangeRequest
            {
                OldPassword = OldPassword,
                NewPassword = NewPassword,
                EmailAddress = _sessionService.CurrentUser.EmailAddress,
            };

            // The returned task is not awaited, so the tap handler returns while the request is
            // still running; its result is reported only through the dialogs inside
            // ChangePasswordAsync.
            ChangePasswordAsync(passwordChangeRequest);
        }

        private void NavigateBackAction()
        {
            _navigationService.NavigateBackAsync();
        }

        /// <summary>
        /// Collects every failing rule before showing one dialog, joining the messages with new
        /// lines. Example: old "a", new "x" and confirm empty gives two messages, one for the blank
        /// field and one for the mismatch. With new and confirm both null, the != check is false,
        /// so only the blank message appears.
        /// </summary>
        private bool ValidateData()
        {
            List<string> errorMessages = new List<string>();

            if(string.IsNullOrWhiteSpace(OldPassword))
                errorMessages.Add("Please enter old password");

            if(string.IsNullOrWhiteSpace(NewPassword) || string.IsNullOrWhiteSpace(ConfirmPassword))
                errorMessages.Add("Please enter new and confirm password");

            if(NewPassword != ConfirmPassword)
                errorMessages.Add("New and confirm password doesn't match");

            bool preconditionFailed = errorMessages.Any();

            if (preconditionFailed)
            {
                // The dialog task is discarded, so false is returned at once without waiting for
                // the user to close the dialog.
                _ = _dialogService.ShowError(string.Join(System.Environment.NewLine, errorMessages), "Validation failed", "Ok");
                return false;
            }

            return true;
        }

        private async Task ChangePasswordAsync(PasswordChangeRequest passwordChangeRequest)
        {
            // Only NetworkAccess.Internet passes; any other state, including limited access, stops
            // here with a dialog.
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                await _dialogService.ShowError("An active internet connection is required to perform this task", "Internet required", "Ok").ConfigureAwait(true);
                return;
            }
            var restClient = new RestClient();
            bool isSuccessfull = await restClient.PostAsync(passwordChangeRequest, ApiConstants.ChangePasswordEndpoint);

            // Any false result from PostAsync is shown with the old-password message.
            if (isSuccessfull)
            {
                await _dialogService.ShowMessage("Password successfully changed", "Success", "Ok");
                _ = _navigationService.NavigateBackAsync();
            }
            else
            {
                await _dialogService.ShowError("Old Password doesn't match", "Error", "OK");
            }

        }
    }
}
