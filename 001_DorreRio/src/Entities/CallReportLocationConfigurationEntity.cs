/*
 * A child row that pairs a Range with a Color for one ApplicationConfigurationEntity.
 */
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace DorreRio.Entities
{
    [Table("call_report_location_configuration")]

    public class CallReportLocationConfigurationEntity
    {
        [PrimaryKey, AutoIncrement]
        public int? CallReportLocationConfigurationId { get; set; } = null;
        public int Range { get; set; }
        public string Color { get; set; }

        /// <summary>
        /// The parent's OneToMany list is built from the rows whose value here matches the parent's
        /// key. While this is null, the row belongs to no configuration.
        /// </summary>
        [ForeignKey(typeof(ApplicationConfigurationEntity))]
        public int? ApplicationConfigurationId { get; set; } = null;
    }
}
