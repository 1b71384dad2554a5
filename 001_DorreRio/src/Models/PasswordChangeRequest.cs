/*
 * Sends a password change with camelCase JSON keys for the email, old password and new password.
 */
using Newtonsoft.Json;

namespace DorreRio.Models
{
    public class PasswordChangeRequest
    {
        [JsonProperty("emailAddress")]
        public string EmailAddress { get; set; }
        [JsonProperty("oldPassword")]
        public string OldPassword { get; set; }
        [JsonProperty("newPassword")]
        public string NewPassword { get; set; }
    }
}
