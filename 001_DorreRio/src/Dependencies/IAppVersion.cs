/*
 * Platform contract for the app version and build number and the OS version and type strings. It
 * also checks the OS version and type against an OSType and supplies a GUID string.
 */
using DorreRio.Helpers;

namespace DorreRio.Dependencies
{
    public interface IAppVersion
    {
        string GetAppVersion();
        int GetBuild();
        string GetOSVersion();
        string GetOSType();
        /// <summary>
        /// Takes an integer version together with an OSType and returns a bool.
        /// </summary>
        bool CheckOSVersion(int version, OSType osType);
        bool CheckOSType(OSType osType);
        string GetGUID();
    }
}
