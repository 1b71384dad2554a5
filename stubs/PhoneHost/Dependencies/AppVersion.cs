// Stand-in for the Android head's IAppVersion: the app's version from its assembly, the phone's
// OS (Android, ApplicationInformation.AndroidVersion) and its device id.
using System;
using DorreRio.Dependencies;
using DorreRio.Helpers;

namespace PhoneHost.Dependencies
{
    internal sealed class AppVersion : IAppVersion
    {
        private readonly ApplicationInformation _information;
        private readonly Version _version = typeof(DorreRio.App).Assembly.GetName().Version;

        public AppVersion(ApplicationInformation information)
        {
            _information = information;
        }

        public string GetAppVersion()
        {
            return _version.ToString(3);
        }

        public int GetBuild()
        {
            return _version.Revision;
        }

        public string GetOSVersion()
        {
            return ApplicationInformation.AndroidVersion;
        }

        public string GetOSType()
        {
            return OSType.Android.ToString();
        }

        /// <summary>
        /// True on Android at that major version or later.
        /// </summary>
        public bool CheckOSVersion(int version, OSType osType)
        {
            return CheckOSType(osType) && int.Parse(ApplicationInformation.AndroidVersion) >= version;
        }

        public bool CheckOSType(OSType osType)
        {
            return osType == OSType.Android;
        }

        /// <summary>
        /// The device's id (BandwidthServices stores it as DeviceId).
        /// </summary>
        public string GetGUID()
        {
            return _information.DeviceId;
        }
    }
}
