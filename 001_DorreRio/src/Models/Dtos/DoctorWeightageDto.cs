/*
 * Holds a weightage id and name, with IsActive kept as text.
 */
namespace DorreRio.Models.Dtos
{
    public class DoctorWeightageDto
    {
        public string WeightageId { get; set; }
        public string Weightage { get; set; }
        public string IsActive { get; set; }
    }
}
