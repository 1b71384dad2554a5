/*
 * Holds a field force member's identity and device position, with double coordinates that read as
 * 0 when not supplied.
 */
namespace DorreRio.Models.Response
{
    public class FieldForceLocationResponse
    {
        public string UserName { get; set; }

        public string UserEmail { get; set; }

        public string LevelCode { get; set; }

        public string Caption { get; set; }

        public double DeviceLatitude { get; set; }

        public double DeviceLongitude { get; set; }
    }
}
