/*
 * Declares generic Xamarin.Essentials permission helpers for checking as a bool or a status,
 * requesting, and requiring with an optional message, each over a permission type with a
 * parameterless constructor.
 */
using System.Threading.Tasks;

using Xamarin.Essentials;
using static Xamarin.Essentials.Permissions;

namespace DorreRio.Contracts.General
{
    public interface IPermissionService
    {
        Task<bool> HasPermsionAsync<TPermission>() where TPermission : BasePermission, new();

        Task<PermissionStatus> GetPermsionStatusAsync<TPermission>() where TPermission : BasePermission, new();

        Task<PermissionStatus> RequestPermissionAsync<TPermission>() where TPermission : BasePermission, new();

        Task<bool> RequirePermissionAsync<TPermission>(string permissionMessage = null) where TPermission : BasePermission, new();
    }
}
