/*
 * Links a customer code to a department and a person in it, with an active flag and a Guid.
 */
using System;

namespace DorreRio.Models.Dtos
{
    public class InstituteCustomerDepartmentPersonDto
    {
        public Guid Guid { get; set; }
        
        public string CustomerCode { get; set; }

        public string DepartmentName { get; set; }

        public string PersonName { get; set; }

        public bool IsActive { get; set; }
        
        /// <summary>
        /// Computed on read: "Admin" and "Clerk" give "Admin - Clerk". A null part becomes empty,
        /// leaving just " - Clerk".
        /// </summary>
        public string FormatedDepartmentPerson => DepartmentName + " - " + PersonName;
    }
}
