/*
 * Describes one distance entry between two places, with a kilometre count and an active flag.
 */
using System;

namespace DorreRio.Models.Dtos
{
    public class DistanceDto
    {
        public Guid DistanceGuid { get; set; }
        public string DistanceCode { get; set; }
        public string DistanceFrom { get; set; }
        public string DistanceTo { get; set; }
        public int Kilometers { get; set; }
        public bool IsActive { get; set; }
        /// <summary>
        /// Built on each read: with DistanceFrom "A" and DistanceTo "B" it returns "A - B"; a null
        /// part joins as empty text, giving " - B" when DistanceFrom is null.
        /// </summary>
        public string FormatedDistance { get { return DistanceFrom + " - " + DistanceTo; } }
    }
}
