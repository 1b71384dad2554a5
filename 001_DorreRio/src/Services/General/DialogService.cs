/*
 * Shows alerts and action sheets on the topmost page, running each Xamarin.Forms dialog call on
 * the main thread. The message, exception and message-box variants all pass through the string
 * ShowError overload, so they share its title, button and callback handling.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using DorreRio.Contracts.General;
using Xamarin.Forms;

namespace DorreRio.Services.General
{
    /// <summary>
    /// Alerts and action sheets shown over the page the user sees, on the main thread.
    /// </summary>
    public class DialogService : IDialogService
    {
        private static Page CurrentPage
        {
            get
            {
                var page = Application.Current.MainPage;
                // With no modal pages, LastOrDefault gives null and the main page itself is used.
                return page?.Navigation.ModalStack.LastOrDefault() ?? page;
            }
        }

        public void ShowToast(string message)
        {
            // Fire-and-forget: this returns before the alert is shown or dismissed, unlike the
            // awaited overloads below.
            Device.BeginInvokeOnMainThread(() => CurrentPage.DisplayAlert(string.Empty, message, "Ok"));
        }

        public async Task ShowError(string message, string title, string buttonText = "Ok", Action afterCallback = null)
        {
            await Device.InvokeOnMainThreadAsync(() => CurrentPage.DisplayAlert(title, message, buttonText));
            // DisplayAlert's task completes when the alert is dismissed, so the callback runs only
            // after that.
            afterCallback?.Invoke();
        }

        public Task ShowError(Exception exception, string title, string buttonText = "Ok", Action afterCallback = null)
        {
            return ShowError(exception.Message, title, buttonText, afterCallback);
        }

        public Task ShowMessage(string message, string title, string buttonText = "Ok", Action afterCallback = null)
        {
            return ShowError(message, title, buttonText, afterCallback);
        }

        public async Task<bool> ShowMessage(string message, string title, string buttonConfirmText, string buttonCancelText, Action<bool> afterHideCallback = null)
        {
            // The result is true for the confirm button and false for cancel; the callback gets
            // that same value before it is returned.
            var result = await Device.InvokeOnMainThreadAsync(() => CurrentPage.DisplayAlert(title, message, buttonConfirmText, buttonCancelText));
            afterHideCallback?.Invoke(result);
            return result;
        }

        public Task ShowMessageBox(string message, string title)
        {
            return ShowError(message, title);
        }

        public Task<string> DisplayActionSheet(string title, string cancel, string destruction, params string[] buttons)
        {
            return Device.InvokeOnMainThreadAsync(() => CurrentPage.DisplayActionSheet(title, cancel, destruction, buttons));
        }
    }
}
