/*
 * Android implementation of the shared interstitial ad interface, registered with the
 * Xamarin.Forms dependency service. Both calls pass straight through to static methods on
 * MainActivity.
 */
using sticker.Services;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using sticker.Droid;
using Android.Content;
using Android.OS;

[assembly: Dependency(typeof(sticker.Droid.Services.FaceBookCustomInterstitialAd_Android))]
namespace sticker.Droid.Services
{
    public class FaceBookCustomInterstitialAd_Android : FaceBookCustomInterstitialAd
    {
        public void preloadInterstitialAd(string _placementID)
        {
            MainActivity.preloadInterstitialAd();
        }

        public void showInterstitialAd()
        {
            MainActivity.showInterstitialAd();
        }
    }
}
