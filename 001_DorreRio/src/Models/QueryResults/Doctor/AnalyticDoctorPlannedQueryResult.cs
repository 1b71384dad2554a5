/*
 * Holds one planned-doctor analytic row: doctor details, working area, number of visits and the
 * planned doctor count.
 */
using System;

namespace DorreRio.Models.QueryResults.Doctor
{
    public class AnalyticDoctorPlannedQueryResult
    {
        public string DoctorCode { get; set; }
        public string DoctorName { get; set; }
        public string Specialty { get; set; }
        public string Class { get; set; }
        /// <summary>
        /// Nullable, so a missing last-call date is null rather than a default date.
        /// </summary>
        public DateTime? LastCalled { get; set; }
        public string WorkingArea { get; set; }
        public int NumberOfVisit { get; set; }
        public int PlannedDoctorCount { get; set; }
    }
}
