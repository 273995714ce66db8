/*
 * Renders the shared FaceBookCustomNativeAd view as a native ad from the Xamarin.Facebook.Ads
 * library. On a fresh attach with no control yet, OnElementChanged creates the ad with the
 * placement id in App.gNativeId, hooks a nested listener, starts loading and prepares the
 * attributes used for styling. When the listener raises AdLoaded, CustomAdlistener_AdLoaded
 * renders a view from the ad and those attributes and installs it as the native control. Dispose
 * unhooks the load handler and destroys the ad.
 */
using System;
using System.ComponentModel;
using sticker.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Android.Content;
using Android.Widget;
using Android.Views;
using Xamarin.Facebook.Ads;
using Android.Graphics;
[assembly: ExportRenderer(typeof(FaceBookCustomNativeAd), typeof(sticker.Droid.Renderers.FaceBookCustomNativeAd_Android))]
namespace sticker.Droid.Renderers
{
    public class FaceBookCustomNativeAd_Android : ViewRenderer
    {
        NativeAd nativeAd;
        NativeAdViewAttributes nativeAdViewAttributes;
        Context context;
        /// <summary>
        /// The listener is kept so that Dispose can unsubscribe from the same instance it
        /// subscribed to.
        /// </summary>
        CustomAdlistener customAdlistener;
        public FaceBookCustomNativeAd_Android(Context _context) : base(_context)
        {
            context = _context;
        }
        Android.Views.View MainView, adView;
        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.View> e)
        {
            base.OnElementChanged(e);

            // A re-attach (an old element exists) or a detach (no current element) returns early,
            // so the ad is created and loaded only on a fresh attach.
            if (e.OldElement != null || this.Element == null)
            {
                return;
            }


            if (Control == null)
            {
                nativeAd = new NativeAd(Context, App.gNativeId);
                customAdlistener = new CustomAdlistener();
                customAdlistener.AdLoaded += CustomAdlistener_AdLoaded;
                nativeAd.SetAdListener(customAdlistener);
                nativeAd.LoadAd();

                nativeAdViewAttributes= new NativeAdViewAttributes();
                nativeAdViewAttributes.SetButtonColor(Android.Graphics.Color.ParseColor("#273746"));
                nativeAdViewAttributes.SetButtonTextColor(Android.Graphics.Color.White);
                nativeAdViewAttributes.SetTitleTextColor(Android.Graphics.Color.ParseColor("#273746"));
                nativeAdViewAttributes.SetDescriptionTextColor(Android.Graphics.Color.ParseColor("#273746"));
            }

        }
        /// <summary>
        /// Turns the SDK's listener callbacks into C# events. Only OnAdLoaded raises one, AdLoaded.
        /// Errors are written to the console, and the other callbacks are empty.
        /// </summary>
        internal class CustomAdlistener : MainActivity, INativeAdListener
        {
            public delegate void AdLoadedEvent();
            public delegate void AdClosedEvent();
            public delegate void AdOpenedEvent();

            public event AdLoadedEvent AdLoaded;
            public event AdClosedEvent AdClosed;
            public event AdOpenedEvent AdOpened;

            public void OnAdClicked(IAd p0)
            {

            }

            public void OnAdLoaded(IAd p0)
            {
                System.Console.WriteLine("Native Ad Loaded");
                // The null check means a load with no subscriber does not throw.
                if (this.AdLoaded != null)
                {
                    this.AdLoaded.Invoke();
                }
            }

            public void OnError(IAd p0, AdError p1)
            {
                System.Console.WriteLine("Native Ad Error - " + p1.ErrorMessage);

            }

            public void OnLoggingImpression(IAd p0)
            {
            }

            public void OnMediaDownloaded(IAd p0)
            {
            }
        }
        private void CustomAdlistener_AdLoaded()
        {
            // Render needs a loaded ad, which is why it runs from the AdLoaded event. It uses the
            // attributes prepared in OnElementChanged.
            adView = NativeAdView.Render(context, nativeAd, nativeAdViewAttributes);
            // -2 is Android's WRAP_CONTENT, so the ad sizes itself in both directions.
            adView.LayoutParameters = new LinearLayout.LayoutParams(-2, -2);
            // Any exception from installing the control is logged and swallowed, and the renderer
            // is left without a native control.
            try
            {
                SetNativeControl(adView);
            }
            catch (Exception)
            {
                System.Console.WriteLine("sddsdsd");
            }

        }
        public void onAdLoadedEvent(IAd ad) { }
        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
        }
        protected override void Dispose(bool disposing)
        {
            // nativeAd is set only where customAdlistener is also created, so the listener exists
            // here. The handler is removed before Destroy so that a late load no longer reaches
            // this renderer.
            if (disposing && nativeAd != null)
            {
                customAdlistener.AdLoaded -= CustomAdlistener_AdLoaded;
                nativeAd.Destroy();
            }
            base.Dispose(disposing);
        }
    }
}
