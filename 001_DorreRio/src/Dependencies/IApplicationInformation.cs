/*
 * Read-only contract that exposes a device id and an OS version, both as strings.
 */
namespace DorreRio.Dependencies
{
    public interface IApplicationInformation
    {
        string DeviceId { get; }
        string OSVersion { get; }
    }
}
