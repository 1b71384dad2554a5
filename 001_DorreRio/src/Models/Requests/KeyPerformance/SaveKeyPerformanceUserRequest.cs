/*
 * Identifies the saving user; LastUpdatedAt is nullable, so a request can leave it out.
 */
using System;

namespace DorreRio.Models.Requests.KeyPerformance
{
    public class SaveKeyPerformanceUserRequest
    {
        public string UserEmailAddress { get; set; }
        public string UserLevelCode { get; set; }
        public DateTime? LastUpdatedAt { get; set; }
    }
}
