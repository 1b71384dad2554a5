/*
 * Holds a doctor style id and name, with IsActive as text.
 */
namespace DorreRio.Models.Dtos
{
    public class DoctorStyleDto
    {
        public string StyleId { get; set; }
        public string Style { get; set; }
        public string IsActive { get; set; }
    }
}
