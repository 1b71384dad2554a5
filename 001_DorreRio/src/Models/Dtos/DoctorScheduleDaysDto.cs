/*
 * Holds a schedule day's id, day and week, with IsActive as text.
 */
namespace DorreRio.Models.Dtos
{
    public class DoctorScheduleDaysDto
    {
        public string DayId { get; set; }
        public string Day { get; set; }
        public string Week { get; set; }
        public string IsActive { get; set; }
    }
}
