/*
 * Renders the shared FacebookBannerAdView as a 50-dp-high banner AdView from the
 * Xamarin.Facebook.Ads library. On a fresh attach with no control, and unless App.gMainBannerId is
 * the literal string "false", it builds the banner, starts loading, hooks handlers that log loads
 * and errors, and installs the banner as the native control. Dispose unhooks those handlers and
 * destroys the banner.
 */
using System;
using sticker.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xamarin.Facebook.Ads;
[assembly: ExportRenderer(typeof(FacebookBannerAdView), typeof(sticker.Droid.Renderers.FacebookBannerAdView_Android))]
namespace sticker.Droid.Renderers
{
    public class FacebookBannerAdView_Android : ViewRenderer<FacebookBannerAdView, AdView>
    {
        Android.Content.Context context;
        public FacebookBannerAdView_Android(Android.Content.Context _context) : base(_context)
        {
            context = _context;
        }

        protected override void OnElementChanged(ElementChangedEventArgs<FacebookBannerAdView> e)
        {
            base.OnElementChanged(e);

            // Re-attaches and detaches return early, so each renderer creates at most one banner.
            if (e.OldElement != null || this.Element == null)
            {
                return;
            }


            // The banner id also works as a switch: the literal "false" means no control is
            // created at all.
            if (Control == null && App.gMainBannerId != "false")
            {
                SetNativeControl();
            }

        }
        /// <summary>
        /// This parameterless helper belongs to this class. Its last call passes the banner to the
        /// base renderer's SetNativeControl overload.
        /// </summary>
        void SetNativeControl()
        {
            AdView adView = new AdView(Context, App.gMainBannerId, AdSize.BannerHeight50);
            adView.LayoutParameters = new Android.Views.ViewGroup.LayoutParams(Android.Views.ViewGroup.LayoutParams.WrapContent, Android.Views.ViewGroup.LayoutParams.WrapContent);
            adView.LoadAd();
            adView.AdLoaded += AdView_AdLoaded;
            adView.Error += AdView_Error;
            SetNativeControl(adView);
        }

        private void AdView_Error(object sender, Xamarin.Facebook.Ads.ErrorEventArgs e)
        {
            System.Console.WriteLine("App.gMainBannerId AD Error - " + e.P1.ErrorMessage);
        }

        private void AdView_AdLoaded(object sender, AdLoadedEventArgs e)
        {
            System.Console.WriteLine("App.gMainBannerId AD Loaded - ");
        }

        protected override void Dispose(bool disposing)
        {
            // Control is non-null only if SetNativeControl ran, so the banner-id check also
            // decides whether there is anything to destroy.
            if (disposing && Control != null)
            {
                Control.AdLoaded -= AdView_AdLoaded;
                Control.Error -= AdView_Error;
                Control.Destroy();
            }
            base.Dispose(disposing);
        }
    }
}
