/*
 * Stores one application_naming_scheme row. It holds one optional string per concept named by the
 * properties, and it links to a user through UserId.
 */
using SQLite;

using SQLiteNetExtensions.Attributes;

namespace DorreRio.Entities
{
    [Table("application_naming_scheme")]
    public class ApplicationNamingSchemeEntity
    {
        [PrimaryKey, AutoIncrement]
        public int? ApplicationNamingSchemeId { get; set; } = null;

        /// <summary>
        /// This is the foreign key to AuthenticationEntity. SQLiteNetExtensions uses it to resolve
        /// that user's OneToOne ApplicationNamingScheme, and a null value leaves the scheme
        /// unlinked.
        /// </summary>
        [ForeignKey(typeof(AuthenticationEntity))]
        public int? UserId { get; set; } = null;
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
        public string TourPlanning { get; set; }
        public string ScheduleReporting { get; set; }
        public string UnScheduleReporting { get; set; }
        public string ExceptionReporting { get; set; }
        public string AnalyticPlannedDoctor { get; set; }
        public string AnalyticDoctorSummary { get; set; }
    }
}
