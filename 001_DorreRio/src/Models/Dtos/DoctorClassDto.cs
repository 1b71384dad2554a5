/*
 * Holds a doctor class id and name, with IsActive as text.
 */
namespace DorreRio.Models.Dtos
{
    public class DoctorClassDto
    {
        public string ClassId { get; set; }
        public string Class { get; set; }
        public string IsActive { get; set; }
    }
}
