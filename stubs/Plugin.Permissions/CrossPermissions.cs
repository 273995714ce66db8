// Stand-in for Plugin.Permissions (v3 API), which the package registry does not serve. The phone
// keeps the permissions and asks the person, through one settable source, Device: given a
// permission and whether to ask for it, it answers its status (without a source every permission
// is denied). Opening the app settings is reported on the console.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Plugin.Permissions.Abstractions;

namespace Plugin.Permissions
{
    public static class CrossPermissions
    {
        public static IPermissions Current { get; } = new PermissionsImplementation();

        public static Func<Permission, bool, Task<PermissionStatus>> Device { get; set; }

        class PermissionsImplementation : IPermissions
        {
            public Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission)
            {
                return Device == null ? Task.FromResult(PermissionStatus.Denied) : Device(permission, false);
            }

            public async Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions)
            {
                var results = new Dictionary<Permission, PermissionStatus>();
                foreach (var permission in permissions)
                    results[permission] = Device == null ? PermissionStatus.Denied : await Device(permission, true);
                return results;
            }

            public bool OpenAppSettings()
            {
                Console.WriteLine("The app's settings are opened.");
                return true;
            }
        }
    }
}

namespace Plugin.Permissions.Abstractions
{
    public enum Permission { Unknown, Camera, Photos, Storage }

    public enum PermissionStatus { Denied, Disabled, Granted, Restricted, Unknown }

    public interface IPermissions
    {
        Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission);
        Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions);
        bool OpenAppSettings();
    }
}
