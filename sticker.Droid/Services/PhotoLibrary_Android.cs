/*
 * Android photo picker service. PickPhotoAsync opens a chooser for an ActionGetContent image
 * intent with request code MainActivity.PickImageId, stores a new TaskCompletionSource on the main
 * activity and returns its task. That task completes only when code in MainActivity completes the
 * stored source.
 */
using Android.Content;
using Android.OS;
using Android.Provider;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Forms;
using Android.Graphics;
using Android.Database;
using sticker.Services;
using sticker.Droid.Services;
using Android.App;
using Android.Media;

[assembly: Dependency(typeof(PhotoLibrary_Android))]

namespace sticker.Droid.Services
{
    public class PhotoLibrary_Android : PhotoLibrary
    {
        public  Task<Stream> PickPhotoAsync()
        {
            var imageIntent = new Intent();
            imageIntent.SetType("image/*");
            imageIntent.SetAction(Intent.ActionGetContent);
            ((Activity)MainActivity.Instance).StartActivityForResult(
                Intent.CreateChooser(imageIntent, "Select Picture"), MainActivity.PickImageId);

            // Each call replaces the stored source, so only the task from the latest call can
            // still be completed.
            MainActivity.Instance.PickImageTaskCompletionSource = new TaskCompletionSource<Stream>();

            return MainActivity.Instance.PickImageTaskCompletionSource.Task;
        }

        public async Task<bool> SavePhotoAsync(byte[] data, string folder, string filename)
        {
            return true;
        }
    }
}
