// Stand-in for Syncfusion.Core.XForms' SfBorder, which the package registry does not serve: a
// ContentView that holds one child and keeps its border settings.
using Syncfusion.Licensing;
using Xamarin.Forms;

namespace Syncfusion.XForms.Border
{
    public class SfBorder : ContentView
    {
        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(SfBorder), Color.Default);

        public SfBorder()
        {
            SyncfusionLicenseProvider.ValidateLicense();
        }

        public Color BorderColor
        {
            get { return (Color)GetValue(BorderColorProperty); }
            set { SetValue(BorderColorProperty, value); }
        }

        public double BorderWidth { get; set; }
        public Thickness CornerRadius { get; set; }
    }
}
