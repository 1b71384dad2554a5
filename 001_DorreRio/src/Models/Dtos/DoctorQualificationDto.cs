/*
 * Holds a qualification id and name, with IsActive kept as text.
 */
namespace DorreRio.Models.Dtos
{
    public class DoctorQualificationDto
    {
        public string QualificationId { get; set; }
        public string Qualification { get; set; }
        public string IsActive { get; set; }
    }
}
