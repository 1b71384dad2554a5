/*
 * Holds one per-platform key string each for iOS and Android.
 */
namespace DorreRio.Constants
{
    public static class AppCenterConstants
    {
        public const string iOS = "YOUR_APPCENTER_IOS_APP_SECRET";
        public const string Droid = "YOUR_APPCENTER_ANDROID_APP_SECRET";
    }
}
