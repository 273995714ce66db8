/*
 * Reports system bar sizes to shared code in raw pixels, read from the platform's own dimension
 * resources. Title bar height is the top offset of the current window's content view minus the
 * status bar height. Fetching that window also rewrites its flags, so calling GetTitleBarHeight
 * changes how the status bar is drawn. Top and bottom padding are fixed at zero.
 */
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Content.Res;
using Android.Util;
using Android.Views;
using Android.Widget;
using Plugin.CurrentActivity;


using sticker.Services;
using Xamarin.Forms;

[assembly: Dependency(typeof(sticker.Droid.Services.NavigationAndStatusBar_Android))]

namespace sticker.Droid.Services
{
    public class NavigationAndStatusBar_Android : NavigationAndStatusBar
    {
        public double GetNavigationBarHeight()
        {
            // GetIdentifier returns 0 when the named resource does not exist, so a missing
            // dimension gives a height of 0 instead of an exception.
            int resourceId = Resources.System.GetIdentifier("navigation_bar_height", "dimen", "android");
            if (resourceId > 0)
            {
                return Resources.System.GetDimensionPixelSize(resourceId);
            }
            return 0;
        }
        public double GetStatusBarHeight()
        {
            int resourceId = Resources.System.GetIdentifier("status_bar_height", "dimen", "android");
            if (resourceId > 0)
            {
                return Resources.System.GetDimensionPixelSize(resourceId);
            }
            return 0;
        }
        public double GetTitleBarHeight()
        {
            double StatusBarHeight;
            int resourceId = Resources.System.GetIdentifier("status_bar_height", "dimen", "android");
            if (resourceId > 0)
            {
                StatusBarHeight = Resources.System.GetDimensionPixelSize(resourceId);
            }
            else
            { StatusBarHeight = 0; }

            // Top of the content view inside the window, in pixels. With a 60 px content top and a
            // 24 px status bar, the result is 36.
            int yOffset = this.GetCurrentWindow().FindViewById(Window.IdAndroidContent).Top;

            return yOffset - StatusBarHeight;
        }
        public double GetTopPadding()
        {
            return 0;
        }
        public double GetBottomPadding()
        {
            return 0;
        }
        /// <summary>
        /// Each call clears the translucent status bar flag and asks the window to draw its own
        /// system bar backgrounds before returning it.
        /// </summary>
        private Window GetCurrentWindow()
        {
            Window w = CrossCurrentActivity.Current.Activity.Window;
            w.ClearFlags(WindowManagerFlags.TranslucentStatus);
            w.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
            return w;
        }

    }
}
