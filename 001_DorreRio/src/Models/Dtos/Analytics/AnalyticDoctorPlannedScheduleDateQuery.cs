/*
 * Query values for finding a doctor's planned schedule: the field-force email, the chosen
 * date-time and the doctor code.
 */
using System;

namespace DorreRio.Models.Dtos.Analytics
{
    public class AnalyticDoctorPlannedScheduleDateQuery
    {
        public string FieldForceEmailAddress { get; set; }
        public DateTime SelectedDateTime { get; set; }
        public string DoctorCode { get; set; }
    }
}
