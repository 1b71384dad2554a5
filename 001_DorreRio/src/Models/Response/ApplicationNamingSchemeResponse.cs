/*
 * Holds a string label for each concept the app displays, such as doctor, product, brick, customer
 * and the reporting types, so that wording can come from data. Every label defaults to null.
 */
namespace DorreRio.Models.Response
{
    public class ApplicationNamingSchemeResponse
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
        /// The reporting labels are separate strings, so setting one never changes the others.
        /// </summary>
        public string TourPlanning { get; set; }
        
        public string ScheduleReporting { get; set; }
        
        public string UnScheduleReporting { get; set; }
        
        public string ExceptionReporting { get; set; }
        
        public string AnalyticPlannedDoctor { get; set; }
        
        public string AnalyticDoctorSummary { get; set; }
    }
}
