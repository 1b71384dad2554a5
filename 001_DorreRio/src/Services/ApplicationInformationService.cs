/*
 * Builds one ApplicationDetailDto describing the installed app and the device it runs on. Most
 * values come from Xamarin.Essentials; the OS version and device id come from a platform
 * implementation of IApplicationInformation resolved through DependencyService.
 */
using System;
using DorreRio.Dependencies;
using DorreRio.Models.Dtos;
using Xamarin.Essentials;
using Xamarin.Forms;
using AppInfo = Xamarin.Essentials.AppInfo;
using DeviceInfo = Xamarin.Essentials.DeviceInfo;

namespace DorreRio.Services
{
    public class ApplicationInformationService
    {
        /// <summary>
        /// The private constructor keeps callers on the static GetApplicationDetails.
        /// </summary>
        private ApplicationInformationService()
        {
        }

        public static ApplicationDetailDto GetApplicationDetails()
        {
            // Resolved again on each call, and only OSVersion and DeviceId are read from it.
            var device = DependencyService.Get<IApplicationInformation>();

            return new ApplicationDetailDto
                   {
                       Build = AppInfo.BuildString,
                       Version = AppInfo.VersionString,
                       PackageName = AppInfo.PackageName,
                       DeviceModel = DeviceInfo.Model,
                       Manufacturer = DeviceInfo.Manufacturer,
                       DeviceName = DeviceInfo.Name,
                       Platform = DeviceInfo.Platform.ToString(),
                       OSVersion = device.OSVersion,
                       Idiom = DeviceInfo.Idiom.ToString(),
                       DeviceType = DeviceInfo.DeviceType.ToString(),
                       DeviceId = device.DeviceId
                   };
        }
    }
}
