/*
 * Holds one string per application area: doctor, product, brick, customer and the other
 * master-data areas, the tour planning and reporting areas, and two analytic areas.
 */
namespace DorreRio.Models.Dtos
{
    public class ApplicationNamingSchemeDto
    {
        public string Doctor { get; set; }
        public string Product { get; set; }
        public string Brick { get; set; }
        public string Customer { get; set; }
        public string MyBrand { get; set; }
        public string Momentum { get; set; }
        public string SampleDrop { get; set; }
        public string Camp { get; set; }
        public string Academic { get; set; }
        public string Gimmick { get; set; }
        
        /// <summary>
        /// The planning and reporting entries follow the master-data entries, but every entry is an
        /// independent string with no default, so any unset entry reads as null.
        /// </summary>
        public string TourPlanning { get; set; }
        public string ScheduleReporting { get; set; }
        public string UnScheduleReporting { get; set; }
        public string ExceptionReporting { get; set; }

        public string AnalyticPlannedDoctor { get; set; }
        public string AnalyticDoctorSummary { get; set; }
    }
}
