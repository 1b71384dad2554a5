/*
 * Holds a city id and name, with IsActive kept as text.
 */
namespace DorreRio.Models.Dtos
{
    public class DoctorCityDto
    {
        public string CityId { get; set; }
        public string City { get; set; }
        public string IsActive { get; set; }
    }
}
