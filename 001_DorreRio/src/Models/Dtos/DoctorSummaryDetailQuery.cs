/*
 * Carries a doctor code, a date and a field-force email as query parameters.
 */
using System;

namespace DorreRio.Models.Dtos
{
    public class DoctorSummaryDetailQuery
    {
        public string DoctorCode { get; set; }
        public DateTime DateTime { get; set; }
        public string FieldForceEmail { get; set; }
    }
}
