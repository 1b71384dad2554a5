// Stand-in for the Microsoft.AppCenter.Analytics package: only named as a service type in AppCenter.Start.
namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
    }
}
