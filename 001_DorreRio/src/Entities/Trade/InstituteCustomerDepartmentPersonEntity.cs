/*
 * Person row naming a department and person for an institute customer code, with an active flag.
 */
using SQLite;
using System;

namespace DorreRio.Entities.Trade
{
    [Table("InstituteCustomerDepartmentPersonEntity")]
    public class InstituteCustomerDepartmentPersonEntity
    {
        [PrimaryKey]
        [AutoIncrement]
        public int? Id { get; set; }

        /// <summary>
        /// AppUserId and Guid together form InstituteCustomerDepartmentPersonUK. A Guid may
        /// therefore repeat for different app users, but not for the same user.
        /// </summary>
        [Indexed(Name = "InstituteCustomerDepartmentPersonUK", Order = 1, Unique = true)]
        public int AppUserId { get; set; }

        [Indexed(Name = "InstituteCustomerDepartmentPersonUK", Order = 2, Unique = true)]
        public Guid Guid { get; set; }
        public string CustomerCode { get; set; }
        public string DepartmentName { get; set; }
        public string PersonName { get; set; }
        public bool IsActive { get; set; }
    }
}
