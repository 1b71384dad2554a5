/*
 * Holds per-platform App Center app identifiers as constants, which are compiled into any code
 * that reads them.
 */
namespace DorreRio.Helpers
{
    public static class AppCenterHelper
    {
        public static class AppIds
        {
            public const string iOS = "YOUR_APPCENTER_IOS_APP_ID";
            public const string Droid = "YOUR_APPCENTER_ANDROID_APP_ID";
        }
    }
}
