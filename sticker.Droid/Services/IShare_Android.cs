/*
 * Android implementation of the shared IShare service. SharePhoto writes the bytes to tempfile.jpg
 * in a public external-storage folder named Temp, then opens the system chooser with an ActionSend
 * image intent pointing at that file. Every call overwrites the same file.
 */
using Android.App;
using Android.Content;
using Android.Media;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Plugin.CurrentActivity;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System;
using System.IO;
using sticker.Services;
using Xamarin.Forms;
using sticker.Droid.Services;

[assembly: Dependency(typeof(IShare_Android))]
namespace sticker.Droid.Services
{
    public class IShare_Android : IShare
    {
        public async void SharePhoto(byte[] data)
        {
            var dir = Android.OS.Environment.GetExternalStoragePublicDirectory("Temp").Path;
            if (!File.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            var path = System.IO.Path.Combine(dir, "tempfile.jpg");
            File.WriteAllBytes(path, data);


            Intent intent = new Intent(Intent.ActionSend);

            intent.SetType("image/*");
            intent.PutExtra(Intent.ExtraStream, Android.Net.Uri.Parse("file://" + path));
            ((Context)MainActivity.Instance).StartActivity(Intent.CreateChooser(intent, "Sharing"));
        }
    }
}
