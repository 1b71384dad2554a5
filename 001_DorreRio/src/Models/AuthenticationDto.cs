/*
 * Holds the result of signing in: the user's identity and level, account status flags with their
 * messages, a device registration requirement, and the application configuration and naming scheme
 * for that user. Both nested objects are null unless assigned.
 */
using DorreRio.Models.Dtos;
using System;

namespace DorreRio.Models
{
    public class AuthenticationDto
    {
        public int AppUserId { get; set; }
        public Guid Uuid { get; set; }
        public string LevelCode { get; set; }
        public string Username { get; set; }
        public string EmailAddress { get; set; }
        public string Password { get; set; }
        public bool IsActive { get; set; }
        public bool IsDeleted { get; set; }
        public bool IsBanned { get; set; }
        public string BanMessage { get; set; }
        public bool RequireDeviceRegistration { get; set; }
        public string DeviceRegistrationMessage { get; set; }
        public DateTime CalculatedCreatedAt { get; set; }
        public ApplicationConfigurationDto ApplicationConfiguration { get; set; }
        public ApplicationNamingSchemeDto ApplicationNamingScheme { get; set; }
    }
}
