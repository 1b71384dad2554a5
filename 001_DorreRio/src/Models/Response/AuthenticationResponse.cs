/*
 * Carries the server's answer to a login in one flat object: the outcome and its message, the
 * user's identifiers, account state flags, and the nested configuration and naming scheme.
 */
using System;

namespace DorreRio.Models.Response
{
    /// <summary>
    /// Answer to a login or user sync: the outcome, the account's flags and its configuration.
    /// </summary>
    public class AuthenticationResponse
    {
        public bool IsAuthenticated { get; set; }
        public string Message { get; set; }
        public string LoginLogUuid { get; set; }
        public Guid Uuid { get; set; }
        public string LevelCode { get; set; }
        public string Username { get; set; }
        public string EmailAddress { get; set; }
        public string Password { get; set; }
        public bool IsActive { get; set; }
        public bool IsDeleted { get; set; }
        /// <summary>
        /// IsBanned, RequireDeviceRegistration and DenyAuthentication each pair with the message
        /// property declared right after it.
        /// </summary>
        public bool IsBanned { get; set; }
        public string BanMessage { get; set; }
        public bool RequireDeviceRegistration { get; set; }
        public string DeviceRegistrationMessage { get; set; }
        public bool DenyAuthentication { get; set; }
        public string AuthenticationMessage { get; set; }
        public bool ShowMessageFirstTimeOnly { get; set; }
        public ApplicationConfigurationResponse ApplicationConfiguration { get; set; }
        public ApplicationNamingSchemeResponse ApplicationNamingScheme { get; set; }
    }
}
