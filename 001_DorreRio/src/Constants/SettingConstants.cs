/*
 * Three key names for the stored login email, password and remember-me settings.
 */
namespace DorreRio.Constants
{
    public static class SettingConstants
    {
        // Authentication
        public const string UserEmailKey = "Email";
        public const string UserPasswordKey = "Password";
        public const string UserRememberMeKey = "RememberMe";
    }
}
