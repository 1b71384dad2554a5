// Stand-in for the Xamarin.Essentials package: DeviceInfo, describing the phone stand-in
// (a virtual Android phone).
namespace Xamarin.Essentials
{
    public enum DevicePlatform
    {
        Android
    }

    public enum DeviceIdiom
    {
        Phone
    }

    public enum DeviceType
    {
        Virtual
    }

    /// <summary>
    /// Every value except Name is fixed rather than read from a device.
    /// </summary>
    public static class DeviceInfo
    {
        public static DevicePlatform Platform => DevicePlatform.Android;

        public static string VersionString => "11";

        public static string Model => "PhoneHost";

        public static string Manufacturer => "stand-in";

        public static string Name => System.Environment.MachineName;

        public static DeviceIdiom Idiom => DeviceIdiom.Phone;

        public static DeviceType DeviceType => DeviceType.Virtual;
    }
}
