// Stand-in for Xamarin.Facebook.Ads (Audience Network), an ad network that cannot be reached here.
// No ad is fetched: a load reports a test ad loaded, on the thread that asked, after it returns;
// showing an interstitial raises Shown, for the phone to show.
using System;
using System.Threading;
using Android.Content;

namespace Xamarin.Facebook.Ads
{
    public interface IAd
    {
    }

    public class AdError : Java.Lang.Object
    {
        public string ErrorMessage { get; set; }
    }

    public interface INativeAdListener
    {
        void OnAdClicked(IAd ad);
        void OnAdLoaded(IAd ad);
        void OnError(IAd ad, AdError error);
        void OnLoggingImpression(IAd ad);
        void OnMediaDownloaded(IAd ad);
    }

    static class TestAd
    {
        public static void Loaded(Action report)
        {
            var context = SynchronizationContext.Current;
            if (context == null)
                report();
            else
                context.Post(s => report(), null);
        }
    }

    public class NativeAd : Java.Lang.Object, IAd
    {
        INativeAdListener listener;

        public NativeAd(Context context, string placementId)
        {
            PlacementId = placementId;
        }

        public string PlacementId { get; }

        public void SetAdListener(INativeAdListener listener) => this.listener = listener;
        public void LoadAd() => TestAd.Loaded(() => listener?.OnAdLoaded(this));
        public void Destroy() => listener = null;
    }

    public class NativeAdViewAttributes : Java.Lang.Object
    {
        public int ButtonColor { get; private set; }
        public int ButtonTextColor { get; private set; }
        public int TitleTextColor { get; private set; }
        public int DescriptionTextColor { get; private set; }

        public NativeAdViewAttributes SetButtonColor(int color) { ButtonColor = color; return this; }
        public NativeAdViewAttributes SetButtonTextColor(int color) { ButtonTextColor = color; return this; }
        public NativeAdViewAttributes SetTitleTextColor(int color) { TitleTextColor = color; return this; }
        public NativeAdViewAttributes SetDescriptionTextColor(int color) { DescriptionTextColor = color; return this; }
    }

    public static class NativeAdView
    {
        public static Android.Views.View Render(Context context, NativeAd ad, NativeAdViewAttributes attributes)
        {
            // Returns an empty layout: the ad's title, text and button are not drawn, and the
            // attributes' colours go unused, where Audience Network renders them.
            return new Android.Widget.FrameLayout(context);
        }
    }

    public class AdSize : Java.Lang.Object
    {
        public static AdSize BannerHeight50 { get; } = new AdSize();
    }

    public class AdLoadedEventArgs : EventArgs
    {
    }

    public class ErrorEventArgs : EventArgs
    {
        public AdError P1 { get; set; }
    }

    public class AdView : Android.Widget.FrameLayout, IAd
    {
        public AdView(Context context, string placementId, AdSize adSize) : base(context)
        {
            PlacementId = placementId;
        }

        public event EventHandler<AdLoadedEventArgs> AdLoaded;
        public event EventHandler<ErrorEventArgs> Error;

        public string PlacementId { get; }

        public void LoadAd() => TestAd.Loaded(() => AdLoaded?.Invoke(this, new AdLoadedEventArgs()));

        /// <summary>
        /// No ad was fetched, so nothing is held to release.
        /// </summary>
        public void Destroy()
        {
        }
    }

    public class InterstitialAd : Java.Lang.Object, IAd
    {
        public InterstitialAd(Context context, string placementId)
        {
            PlacementId = placementId;
        }

        public static event Action<InterstitialAd> Shown;

        public string PlacementId { get; }
        public bool IsAdLoaded { get; private set; }

        /// <summary>
        /// The ad counts as loaded at once, with no request made and no listener told; Show then
        /// succeeds one time per load.
        /// </summary>
        public void LoadAd() => IsAdLoaded = true;

        public bool Show()
        {
            if (!IsAdLoaded)
                return false;
            IsAdLoaded = false;
            Shown?.Invoke(this);
            return true;
        }
    }
}
