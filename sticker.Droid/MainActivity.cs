/*
 * Starts Xamarin.Forms and loads App, and keeps the running activity in the static Instance for
 * code that needs an Android context. Gallery picks come back through OnActivityResult, which
 * completes PickImageTaskCompletionSource with an opened stream, or with null when the pick was
 * cancelled or returned no address. Request code 200 only logs the validation error that WhatsApp
 * sends back when it refuses a pack. The two static ad methods keep one InterstitialAd shared
 * across calls.
 */
using System.IO;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Xamarin.Facebook.Ads;
using Xamarin.Forms.Platform.Android;

namespace sticker.Droid
{
    /// <summary>
    /// The launcher activity: starts Forms and loads the app. Gallery picks and WhatsApp's answer
    /// come back to it as activity results.
    /// </summary>
    [Activity(Label = "Sticker", MainLauncher = true)]
    public class MainActivity : FormsAppCompatActivity
    {
        public static readonly int PickImageId = 1000;
        static InterstitialAd interstitialAd;

        public static MainActivity Instance { get; private set; }

        public TaskCompletionSource<Stream> PickImageTaskCompletionSource { get; set; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Instance is set before Forms starts and App is built, so anything run from there
            // already sees this activity; the ad methods pass it to InterstitialAd.
            Instance = this;
            Xamarin.Forms.Forms.Init(this, savedInstanceState);
            LoadApplication(new App());
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // The caller must put a fresh PickImageTaskCompletionSource in place before each pick:
            // calling SetResult on a source that has already completed throws
            // InvalidOperationException.
            if (requestCode == PickImageId)
            {
                // A cancelled pick gives null.
                PickImageTaskCompletionSource?.SetResult(resultCode == Result.Ok && data?.Data != null ? ContentResolver.OpenInputStream(data.Data) : null);
            }
            else if (requestCode == 200 && resultCode == Result.Canceled && data?.GetStringExtra("validation_error") != null)
            {
                System.Console.WriteLine("WhatsApp did not add the sticker pack - " + data.GetStringExtra("validation_error"));
            }
        }

        public static void preloadInterstitialAd()
        {
            interstitialAd = new InterstitialAd(Instance, App.gInterId);
            interstitialAd.LoadAd();
        }

        public static void showInterstitialAd()
        {
            if (interstitialAd == null || !interstitialAd.IsAdLoaded)
            {
                preloadInterstitialAd();
            }
            interstitialAd.Show();
        }
    }
}
