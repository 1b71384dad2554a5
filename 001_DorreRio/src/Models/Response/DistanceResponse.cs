/*
 * Carries one distance entry between two named places, with a whole-kilometre count; each property
 * binds to the JSON key of the same name.
 */
using System;

namespace DorreRio.Models.Response
{
    public class DistanceResponse
    {
        public Guid DistanceGuid { get; set; }
        public string DistanceCode { get; set; }
        public string DistanceFrom { get; set; }
        public string DistanceTo { get; set; }
        public int Kilometers { get; set; }

        /// <summary>
        /// Starts as an empty string, so if the key is omitted the value stays "" rather than null;
        /// an explicit null in the JSON still overwrites it.
        /// </summary>
        public string EmailAddress { get; set; } = String.Empty;

        public bool IsActive { get; set; }
    }
}
