/*
 * Records one login: the user's email, an optional position, a mock-location flag, two creation
 * timestamps and attached application details.
 */
using System;

namespace DorreRio.Models.Dtos
{
    public class LoginLogDto
    {
        /// <summary>
        /// The id is a string here, not a Guid as in the other DTOs.
        /// </summary>
        public string LoginLogUuid { get; set; }

        public string EmailAddress { get; set; }

        public double? LoginLatitude { get; set; }

        public double? LoginLongitude { get; set; }

        public bool IsMockLocation { get; set; }

        public DateTime CreatedAt { get; set; }

        public DateTime CalculatedCreatedAt { get; set; }

        public ApplicationDetailDto ApplicationDetails { get; set; }
    }
}
