/*
 * Platform contract to preload an interstitial ad by placement ID, then show it.
 */
namespace sticker.Services
{
    public interface FaceBookCustomInterstitialAd
    {
        void preloadInterstitialAd(string _placementID);

        void showInterstitialAd();
        
    }
}
