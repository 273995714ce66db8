/*
 * Declares Xamarin.Forms views for Facebook ads: a banner view with a bindable ad unit id, a
 * command for ad loading and a show flag, plus native ad view types that carry no properties. No
 * ad loading happens in these classes.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace sticker.Renderers
{
    public class FacebookBannerAdView : View
    {
        /// <summary>
        /// All three bindable properties are created TwoWay, so values set on the view are written
        /// back to the bound source; AdUnitId starts as an empty string.
        /// </summary>
        public static readonly BindableProperty AdUnitIdProperty = BindableProperty.Create(nameof(AdUnitId), typeof(string), typeof(FacebookBannerAdView), string.Empty, BindingMode.TwoWay);
        public string AdUnitId { get { return (string)GetValue(AdUnitIdProperty); } set { SetValue(AdUnitIdProperty, value); } }

        public static readonly BindableProperty AdLoadedCommandProperty = BindableProperty.Create(nameof(AdLoadedCommand), typeof(ICommand), typeof(FacebookBannerAdView), default(ICommand), BindingMode.TwoWay);
        public ICommand AdLoadedCommand { get { return (ICommand)GetValue(AdLoadedCommandProperty); } set { SetValue(AdLoadedCommandProperty, value); } }

        public static readonly BindableProperty ShowAdProperty = BindableProperty.Create(nameof(ShowAd), typeof(bool), typeof(FacebookBannerAdView), default(bool), BindingMode.TwoWay);
        public bool ShowAd { get { return (bool)GetValue(ShowAdProperty); } set { SetValue(ShowAdProperty, value); } }

    }

    public class FaceBookCustomNativeAd : View
    {
        public FaceBookCustomNativeAd()
        {
        }
    }

    public class MainPageNativeAdView : View
    {
        public MainPageNativeAdView()
        {
        }
    }
}
