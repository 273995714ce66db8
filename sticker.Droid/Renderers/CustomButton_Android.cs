/*
 * Android button renderer for the shared CustomButton element that sends element attachment and
 * border changes into a single Paint call. OnElementChanged casts the element and paints once.
 * OnElementPropertyChanged repaints only when the custom border color, radius or width changes.
 * DpToPixels is a static helper that converts density-independent values to device pixels.
 */
using System.ComponentModel;
using Android.Runtime;
using Android.Content;
using Android.Util;
using Android.Support.V4.View;
using Android.Support.V4.Widget;
using Android.Views;
using Android.Widget;

using Android.Graphics;
using Android.Graphics.Drawables;

using Xamarin.Forms;
using sticker.Droid.Renderers;
using sticker.Renderers;
using Xamarin.Forms.Platform.Android;

namespace sticker.Droid.Renderers
{
    public class CustomButton_Android : ButtonRenderer
    {
        private Context context;

        public CustomButton_Android(Context _context) : base(_context)
        {
            context = _context;
        }
        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Button> e)
        {
            base.OnElementChanged(e);

            // The element is cast to CustomButton before painting. A null element returns before
            // Paint runs.
            var view = (sticker.Renderers.CustomButton)this.Element;
            if (view == null)
                return;

            Paint(view);

        }
        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == sticker.Renderers.CustomButton.CustomBorderColorProperty.PropertyName ||
                e.PropertyName == sticker.Renderers.CustomButton.CustomBorderRadiusProperty.PropertyName ||
                e.PropertyName == sticker.Renderers.CustomButton.CustomBorderWidthProperty.PropertyName)
            {
                // Element is checked again because a property notification can arrive after it has
                // been cleared.
                if (this.Element != null)
                    Paint((sticker.Renderers.CustomButton)this.Element);
            }
        }

        GradientDrawable _gradientBackground;
        void Paint(sticker.Renderers.CustomButton view)
        {
        }

        /// <summary>
        /// ApplyDimension with Dip multiplies the value by the screen density from the context's
        /// display metrics. At density 2.0, 4 dp becomes 8 px; at density 1.5, 4 dp becomes 6 px.
        /// </summary>
        public static float DpToPixels(Context context, float valueInDp)
        {
            var metrics = context.Resources.DisplayMetrics;
            return TypedValue.ApplyDimension(ComplexUnitType.Dip, valueInDp, metrics);
        }
    }
}
