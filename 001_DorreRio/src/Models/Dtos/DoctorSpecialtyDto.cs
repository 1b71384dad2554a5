/*
 * Holds a specialty id and name, with IsActive kept as text.
 */
namespace DorreRio.Models.Dtos
{
    public class DoctorSpecialtyDto
    {
        public string SpecialtyId { get; set; }
        public string Specialty { get; set; }
        public string IsActive { get; set; }
    }
}
