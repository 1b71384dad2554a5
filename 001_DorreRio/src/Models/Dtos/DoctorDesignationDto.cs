/*
 * Holds a designation id and name, with IsActive stored as text.
 */
namespace DorreRio.Models.Dtos
{
    public class DoctorDesignationDto
    {
        public string DesignationId { get; set; }
        public string Designation { get; set; }
        public string IsActive { get; set; }
    }
}
