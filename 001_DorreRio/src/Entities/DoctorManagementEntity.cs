/*
 * Maps one set of doctor form options per email address in doctor_management_tbl. Nine one-to-many
 * lists hang off it, and none of them is a column. Child rows such as cities and classes point
 * back through a DoctorManagementId foreign key. SQLiteNetExtensions' recursive calls therefore
 * write or fill all the lists in one step, and a recursive delete removes the children too.
 */
using System.Collections.Generic;
using System.Linq;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace DorreRio.Entities
{
    [Table("doctor_management_tbl")]
    public class DoctorManagementEntity  
    {
        [PrimaryKey, AutoIncrement]
        public int? DoctorManagementId { get; set; }

        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<DoctorSpecialtyEntity>  DoctorSpecialty { get; set; }

        /// <summary>
        /// Unique, so a second option set for the same email is rejected; to replace options,
        /// update or delete the existing row.
        /// </summary>
        [Unique]
        public string EmailAddress { get; set; }

        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<DoctorQualificationEntity> DoctorQualification { get; set; }

        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<DoctorDesignationEntity> DoctorDesignation { get; set; }

        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<DoctorStyleEntity> DoctorStyle { get; set; }

        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<DoctorClassEntity> DoctorClass { get; set; }

        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<DoctorWeightageEntity> DoctorWeightage { get; set; }

        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<DoctorScheduleDaysEntity> DoctorScheduleDays { get; set; }

        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<DoctorCityEntity> DoctorCity { get; set; }

        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<DoctorPracticeTypeEntity> DoctorPracticeType { get; set; }
    }
}
