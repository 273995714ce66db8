/*
 * Registers an AppCompat button renderer for every Xamarin.Forms Button through the assembly
 * ExportRenderer attribute. Its constructor and OnElementChanged only pass through to the base
 * renderer, so buttons keep the default AppCompat look and behaviour.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics.Drawables;
using sticker.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android.AppCompat;
using Xamarin.Forms.Platform.Android;
using AButton = Android.Widget.Button;

[assembly: ExportRenderer(typeof(Button), typeof(sticker.Droid.Renderers.CustomButtonRenderer_Android))]

namespace sticker.Droid.Renderers
{
    public class CustomButtonRenderer_Android : Xamarin.Forms.Platform.Android.AppCompat.ButtonRenderer
    {
        public CustomButtonRenderer_Android(Context context) : base(context)
        {

        }
        protected override void OnElementChanged(ElementChangedEventArgs<Button> e)
        {
            base.OnElementChanged(e);
        }
    }
}
