namespace DorreRio.Models.Requests
{
    /// <summary>
    /// The installed app build and the device, as sent with a login and a login log.
    /// </summary>
    public class ApplicationDetailRequest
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
