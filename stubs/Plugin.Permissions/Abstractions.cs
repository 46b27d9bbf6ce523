// Stand-in for the abstractions of the Plugin.Permissions plugin (see CrossPermissions.cs).
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Plugin.Permissions.Abstractions
{
    public enum Permission
    {
        Location,
        Storage
    }

    /// <summary>
    /// This stub's PermissionStatus has only Denied and Granted, while Plugin.Permissions also has
    /// Disabled, Restricted and Unknown, so code run here can never see those three.
    /// </summary>
    public enum PermissionStatus
    {
        Denied,
        Granted
    }

    public interface IPermissions
    {
        Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission);

        Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions);
    }
}
