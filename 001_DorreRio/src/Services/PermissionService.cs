/*
 * Wraps Xamarin.Essentials permission checks and requests behind IPermissionService. Its helper
 * requests a permission, shows an explanation dialog when the platform says a rationale is due,
 * and then asks again.
 */
using System;
using System.Threading.Tasks;
using DorreRio.Bootstrap;
using DorreRio.Contracts.General;
using Microsoft.AppCenter.Crashes;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace DorreRio.Services
{
    public class PermissionService : IPermissionService
    {
        private readonly IDialogService _dialogService;

        public PermissionService(IDialogService dialogService)
        {
            _dialogService = dialogService;
        }

        /// <summary>
        /// True only for Granted; Denied, Disabled, Restricted and Unknown all give false.
        /// </summary>
        public async Task<bool> HasPermsionAsync<TPermission>() where TPermission : Permissions.BasePermission, new()
        {
            var hasPermission = await GetPermsionStatusAsync<TPermission>() == PermissionStatus.Granted;
            return hasPermission;
        }

        public async Task<PermissionStatus> GetPermsionStatusAsync<TPermission>() where TPermission : Permissions.BasePermission, new()
        {
            var status = await Permissions.CheckStatusAsync<TPermission>();
            return status;
        }

        public async Task<PermissionStatus> RequestPermissionAsync<TPermission>() where TPermission : Permissions.BasePermission, new()
        {
            var status = await Permissions.RequestAsync<TPermission>();
            return status;
        }

        /// <summary>
        /// The first request's result is ignored and the status is checked again. If the permission
        /// is still not granted, a message box appears when a rationale is due, and a second
        /// request decides the result. When no message is passed, the dialog shows fixed default
        /// text.
        /// </summary>
        public async Task<bool> RequirePermissionAsync<TPermission>(string permissionMessage = null) where TPermission : Permissions.BasePermission, new()
        {
            await RequestPermissionAsync<TPermission>();

            if (await HasPermsionAsync<TPermission>())
            {
                return true;
            }
            if (Permissions.ShouldShowRationale<TPermission>())
            {
                // Prompt the user with additional information as to why the permission is needed

                await _dialogService.ShowMessageBox("Permission required", permissionMessage ?? "Need permision");
            }

            // A user who refuses this second request gets false.
            var status = await this.RequestPermissionAsync<TPermission>();
            return status == PermissionStatus.Granted;
        }

    }
}
