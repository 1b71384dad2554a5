/*
 * Read-side item with a heading, a float weightage and a get-only set of sub-items that starts
 * empty.
 */
using System;
using System.Collections.Generic;

namespace DorreRio.Models.Dtos.KeyPerformance
{
    public class KeyPerformanceItemDto
    {
        public Guid KeyPerformanceItemGuid { get; set; }
        public string Heading { set; get; }
        public float Weightage { set; get; }
        public ICollection<KeyPerformanceSubItemDto> KeyPerformanceSubItem { get; } = new HashSet<KeyPerformanceSubItemDto>();
    }
}
