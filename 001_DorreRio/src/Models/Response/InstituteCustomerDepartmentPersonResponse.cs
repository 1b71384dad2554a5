/*
 * Carries one department and person entry for an institute customer, identified by Guid, tied to
 * CustomerCode and flagged active or not.
 */
using System;

namespace DorreRio.Models.Response
{
    public class InstituteCustomerDepartmentPersonResponse
    {
        public Guid Guid { get; set; }
        public string? CustomerCode { get; set; }
        public string? DepartmentName { get; set; }
        public string? PersonName { get; set; }
        public bool IsActive { get; set; }
       
    }
}
