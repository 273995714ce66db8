/*
 * Checks one device permission and asks for it when it is not granted, returning the resulting
 * status. On iOS a Denied permission is not asked for again. In every other case a status other
 * than Granted leads to the plugin's request. After a refusal on either path, an alert offers to
 * open the app's settings page, with an explanation only for Photos and Camera.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Xamarin.Forms;

namespace sticker.Helpers
{
    public class Utils
    {
        public static async Task<PermissionStatus> CheckPermissions(Permission permission)
        {
            var permissionStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(permission);

            bool requestPermission = false;

            // On iOS a Denied permission cannot be asked for again; the user only gets an alert
            // pointing to settings and the Denied status is returned.
            if (permissionStatus == PermissionStatus.Denied)
            {
                if (Device.RuntimePlatform == Device.iOS)
                {
                    var title = $"{permission} Permission";
                    string answer = string.Empty;

                    // Only Photos and Camera get a message; any other permission shows the alert
                    // with an empty body.
                    if (permission.ToString() == "Photos")
                    {
                        answer = "We need your permission to take a photo from your photo gallery. So, you can edit your photo and design your sticker.";
                    }
                    if (permission.ToString() == "Camera")
                    {
                        answer = "We need your permission to take a photo from your camera. So, you can edit your photo and design your sticker.";
                    }


                    // This is null when there is no current application or main page; then no
                    // alert is shown, and the Denied status is returned.
                    var request = Application.Current?.MainPage?.DisplayAlert(title, answer, "Settings", "Maybe Later");

                    // DisplayAlert yields true for its accept button, here "Settings", so only
                    // that choice opens the app settings.
                    if (request != null)
                        if (await request)
                            CrossPermissions.Current.OpenAppSettings();
                    return permissionStatus;
                }
                else
                {
                    requestPermission = true;
                }
            }
            else
                requestPermission = true;

            //request the permission.
            if (requestPermission)
                if (permissionStatus != PermissionStatus.Granted)
                {
                    //Best practice to always check that the key exists.
                    Dictionary<Permission, PermissionStatus> results =await CrossPermissions.Current.RequestPermissionsAsync(permission);

                    if (!results.ContainsKey(permission))
                        return permissionStatus;

                    // The status becomes whatever the request returned, so a Granted result falls
                    // through to the final return.
                    permissionStatus = results[permission];

                    if (results[permission] != PermissionStatus.Granted)
                        {
                        var title = $"{permission} Permission";
                        string answer = string.Empty;

                        if (permission.ToString() == "Photos")
                        {
                            answer = "We need your permission to take a photo from your photo gallery. So, you can edit your photo and design your sticker.";
                        }
                        if (permission.ToString() == "Camera")
                        {
                            answer = "We need your permission to take a photo from your camera. So, you can edit your photo and design your sticker.";
                        }


                        // Denied after asking: the same settings alert as for iOS Denied.
                        var request = Application.Current?.MainPage?.DisplayAlert(title, answer, "Settings", "Maybe Later");

                        if (request != null)
                            if (await request)
                                CrossPermissions.Current.OpenAppSettings();
                        return permissionStatus;
                    }
                }
            // Reached when the permission was already Granted or when the request granted it.
            return permissionStatus;
        }
    }

}
