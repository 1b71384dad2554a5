/*
 * Groups the app's build, version and package name with device id, model, maker, name, platform,
 * OS version, idiom and device type, all as strings that are null until set.
 */
namespace DorreRio.Models.Dtos
{
    public class ApplicationDetailDto
    {
        public string Build { get; set; }
        public string Version { get; set; }
        public string PackageName { get; set; }
        public string DeviceId { get; set; }
        public string DeviceModel { get; set; }
        public string Manufacturer { get; set; }
        public string DeviceName { get; set; }
        public string Platform { get; set; }
        public string OSVersion { get; set; }
        public string Idiom { get; set; }
        public string DeviceType { get; set; }
    }
}
