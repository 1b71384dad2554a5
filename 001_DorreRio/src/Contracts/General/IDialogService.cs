/*
 * Declares the UI dialogs: a toast, error and message alerts with optional callbacks, a
 * confirm/cancel prompt, a message box and an action sheet.
 */
using System;
using System.Threading.Tasks;

namespace DorreRio.Contracts.General
{
    public interface IDialogService
    {
        void ShowToast(string message);

        Task ShowError(string message, string title, string buttonText = "Ok", Action afterCallback = null);

        Task ShowError(Exception exception, string title, string buttonText = "Ok", Action afterCallback = null);

        Task ShowMessage(string message, string title, string buttonText = "Ok", Action afterCallback = null);

        /// <summary>
        /// This two-button overload returns a bool, and its callback takes a bool instead of the
        /// plain Action the other overloads use.
        /// </summary>
        Task<bool> ShowMessage(string message, string title, string buttonConfirmText, string buttonCancelText, Action<bool> afterHideCallback = null);

        Task ShowMessageBox(string message, string title);

        Task<string> DisplayActionSheet(string title, string cancel, string destruction, params string[] buttons);
    }
}
