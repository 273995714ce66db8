/*
 * Opens this app's store listing so the user can rate it. It first tries the market: link, which
 * the Play Store app handles, and falls back to the web URL of the same listing if starting that
 * fails. Rate simply forwards here, and both attempts build their intent with GetRateIntent.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using sticker.Services;
using Android.Content;
using Android.OS;

[assembly: Dependency(typeof(sticker.Droid.Services.RateTheApp_Android))]
namespace sticker.Droid.Services
{
    public class RateTheApp_Android : RateTheApp
    {
        public void Rate(string appId)
        {
            OpenStoreReviewPage(appId);
        }

        public void OpenStoreReviewPage(string appId)
        {
            // The passed appId is replaced, so every call opens the same package's listing
            // whatever the caller supplies.
            appId = "com.norlarel.photo.sticker";
            var urlAndroidStore = $"market://details?id=" + appId;
            try
            {
                var rateIntent = GetRateIntent(urlAndroidStore);
                Android.App.Application.Context.StartActivity(rateIntent);
            }
            catch (System.Exception)
            {
                // Reached when the first StartActivity throws, for example when no installed app
                // handles market: links. A second failure is swallowed, so the method returns with
                // nothing opened.
                urlAndroidStore = "https://play.google.com/store/apps/details?id=" + appId;

                try
                {
                    var rateIntent = GetRateIntent(urlAndroidStore);
                    Android.App.Application.Context.StartActivity(rateIntent);
                }
                catch (System.Exception)
                { }
            }
        }

        private Intent GetRateIntent(string url)
        {
            Intent intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(url));

            // To count with Play market backstack, After pressing back button, 
            // to take back to our application, we need to add following flags to intent.

            intent.AddFlags(ActivityFlags.NoHistory);
            intent.AddFlags(ActivityFlags.MultipleTask);
            if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
                intent.AddFlags(ActivityFlags.ClearWhenTaskReset);
            else
                intent.AddFlags(ActivityFlags.ClearWhenTaskReset);
            intent.AddFlags(ActivityFlags.ClearTop);
            // NewTask is needed because the caller starts the activity from the application
            // context, not from an activity.
            intent.AddFlags(ActivityFlags.NewTask);

            return intent;
        }
    }
}
