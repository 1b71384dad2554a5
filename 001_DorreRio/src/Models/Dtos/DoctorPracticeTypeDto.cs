/*
 * Holds a practice type id and name; IsActive here is a bool.
 */
namespace DorreRio.Models.Dtos
{
    public class DoctorPracticeTypeDto
    {
        public string PracticeTypeId { get; set; }
        public string PracticeType { get; set; }
        public bool IsActive { get; set; }
    }
}
