/*
 * Sends an email address, update time, device id and build version for a user sync.
 */
using System;

namespace DorreRio.Models
{
    public class UserSyncRequest
    {
        public string EmailAddress { get; set; }
        public DateTime UpdatedAt { get; set; }
        public string DeviceId { get; set; }
        public string BuildVersion { get; set; }
    }
}
