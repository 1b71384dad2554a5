/*
 * Groups the lookup lists for one email address: specialties, qualifications, designations,
 * styles, classes, weightages, schedule days and cities. Each is an IEnumerable with no default,
 * so a list that was never assigned is null and must be checked before it is enumerated.
 */
using System.Collections.Generic;

namespace DorreRio.Models.Dtos
{
    public class DoctorManagementDto
    {
        public string EmailAddress { get; set; }
        public IEnumerable<DoctorSpecialtyDto> DoctorSpecialty { get; set; }
        public IEnumerable<DoctorQualificationDto> DoctorQualification { get; set; }
        public IEnumerable<DoctorDesignationDto> DoctorDesignation { get; set; }
        public IEnumerable<DoctorStyleDto> DoctorStyle { get; set; }
        public IEnumerable<DoctorClassDto> DoctorClass { get; set; }
        public IEnumerable<DoctorWeightageDto> DoctorWeightage { get; set; }
        public IEnumerable<DoctorScheduleDaysDto> DoctorScheduleDays { get; set; }
        public IEnumerable<DoctorCityDto> DoctorCity { get; set; }
    }
}
