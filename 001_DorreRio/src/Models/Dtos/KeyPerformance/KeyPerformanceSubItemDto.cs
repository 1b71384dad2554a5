/*
 * Read-side key performance sub-item with a heading, plus weightage and self assessment held as
 * floats.
 */
using System;

namespace DorreRio.Models.Dtos.KeyPerformance
{
    public class KeyPerformanceSubItemDto
    {
        public System.Guid KeyPerformanceSubItemGuid { get; set; }
        public string Heading { get; set; }
        public float Weightage { get; set; }
        public float SelfAssessment { get; set; }
    }
}
