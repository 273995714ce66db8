/*
 * Gets an image stream from the gallery or the camera through the media plugin, asking for
 * permission only when it is not yet granted. Each method returns null when the feature is
 * unavailable, permission is still not granted, no file comes back, or any exception is thrown. A
 * caller therefore cannot tell these cases apart. The stream is taken from the media file before
 * the file is disposed, and the caller owns that stream.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;

namespace sticker.Helpers
{
    public class PhotoFunctions
    {
        public async Task<Stream> PickPhoto()
        {
            try
            {
                PermissionStatus status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Photos);
                if (status != PermissionStatus.Granted)
                {
                    // The permission status is replaced by whatever Utils.CheckPermissions
                    // returns.
                    status = await Utils.CheckPermissions(Permission.Photos);
                }
                if (status == PermissionStatus.Granted)
                {
                    if (!CrossMedia.Current.IsPickPhotoSupported)
                    {
                        return null;
                    }

                    var file = await CrossMedia.Current.PickPhotoAsync();
                    if (file != null)
                    {
                        Stream _stream = file.GetStream();
                        file.Dispose();
                        return _stream;
                    }
                }
            }
            catch (Exception) { }
            return null;
        }

        public async Task<Stream> TakePhoto()
        {
            try
            {
                // The plugin is initialised before any camera check. PickPhoto has no matching
                // call.
                await CrossMedia.Current.Initialize();

                if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                {
                    return null;
                }
                PermissionStatus status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);
                if (status != PermissionStatus.Granted)
                {
                    status = await Utils.CheckPermissions(Permission.Camera);
                }
                if (status == PermissionStatus.Granted)
                {
                    // Every capture uses the same directory and file name.
                    var file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                    {
                        Directory = "StickerApp",
                        Name = "photo.jpg"
                    });
                    if (file != null)
                    {
                        Stream _stream = file.GetStream();
                        file.Dispose();
                        return _stream;
                    }
                }
            }
            catch (Exception) { }
            return null;
        }
    }
}
