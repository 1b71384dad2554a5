/*
 * Maps a city option in doctor_city_tbl, linked to its DoctorManagementEntity by
 * DoctorManagementId; IsActive is stored as text, not bool.
 */
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace DorreRio.Entities
{
    [Table("doctor_city_tbl")]
    public class DoctorCityEntity
    {
        [PrimaryKey, AutoIncrement]
        public int? DoctorCityId { get; set; }
        public string CityId { get; set; }
        public string City { get; set; }
        public string IsActive { get; set; }
        [ForeignKey(typeof(DoctorManagementEntity))]
        public int? DoctorManagementId { get; set; }
    }
}
