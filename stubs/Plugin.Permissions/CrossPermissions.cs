// Stand-in for Plugin.Permissions (v3 API), which the package registry does not serve. A permission
// is Denied until asked; a request asks the person through one settable source, Device, and keeps
// the answer (without a source every request is denied). Opening the app settings is reported on
// the console.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Plugin.Permissions.Abstractions;

namespace Plugin.Permissions
{
    public static class CrossPermissions
    {
        public static IPermissions Current { get; } = new PermissionsImplementation();

        public static Func<Permission, Task<PermissionStatus>> Device { get; set; }

        class PermissionsImplementation : IPermissions
        {
            readonly Dictionary<Permission, PermissionStatus> statuses = new Dictionary<Permission, PermissionStatus>();

            public Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission)
            {
                return Task.FromResult(statuses.TryGetValue(permission, out var status) ? status : PermissionStatus.Denied);
            }

            public async Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions)
            {
                var results = new Dictionary<Permission, PermissionStatus>();
                foreach (var permission in permissions)
                {
                    statuses[permission] = Device == null ? PermissionStatus.Denied : await Device(permission);
                    results[permission] = statuses[permission];
                }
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
