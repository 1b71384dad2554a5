/*
 * Holds a user's name, email, level code and caption together with device coordinates, which are
 * non-nullable doubles and read as zero when unset.
 */
using DorreRio.Enums;

namespace DorreRio.Models.Dtos
{
    public class FieldForceLocationDto
    {
        public string UserName { get; set; }

        public string UserEmail { get; set; }

        public string LevelCode { get; set; }

        public string Caption { get; set; }

        public double DeviceLatitude { get; set; }

        public double DeviceLongitude { get; set; }
    }
}
