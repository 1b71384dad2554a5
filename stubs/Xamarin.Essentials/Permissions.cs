// Stand-in for the Xamarin.Essentials package: runtime permissions. The phone stand-in grants
// every permission.
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Only Granted exists, and every check and request returns it. Essentials also reports
    /// Unknown, Denied, Disabled and Restricted.
    /// </summary>
    public enum PermissionStatus
    {
        Granted
    }

    public static class Permissions
    {
        public static Task<PermissionStatus> CheckStatusAsync<TPermission>() where TPermission : BasePermission, new() =>
            Task.FromResult(PermissionStatus.Granted);

        public static Task<PermissionStatus> RequestAsync<TPermission>() where TPermission : BasePermission, new() =>
            Task.FromResult(PermissionStatus.Granted);

        public static bool ShouldShowRationale<TPermission>() where TPermission : BasePermission, new() => false;

        public abstract class BasePermission
        {
        }

        public class Camera : BasePermission
        {
        }

        public class LocationWhenInUse : BasePermission
        {
        }

        public class Microphone : BasePermission
        {
        }

        public class StorageWrite : BasePermission
        {
        }
    }
}
