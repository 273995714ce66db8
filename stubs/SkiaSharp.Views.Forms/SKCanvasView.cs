// Stand-in for SkiaSharp.Views.Forms, which the package registry does not serve. SKCanvasView
// paints through PaintSurface into a real SkiaSharp surface of the view's size in pixels. As on
// Android, each paint gets a fresh surface (no matrix or clip carried over) over pixels kept
// between paints (nothing clears them), and its last painted surface can be read back. With
// EnableTouchEvents, touches handed to OnTouch raise Touch.
using System;
using Xamarin.Forms;

namespace SkiaSharp.Views.Forms
{
    public enum SKTouchAction { Pressed, Moved, Released, Cancelled }

    public class SKPaintSurfaceEventArgs : EventArgs
    {
        public SKPaintSurfaceEventArgs(SKSurface surface, SKImageInfo info)
        {
            Surface = surface;
            Info = info;
        }

        public SKSurface Surface { get; }
        public SKImageInfo Info { get; }
    }

    public class SKTouchEventArgs : EventArgs
    {
        public SKTouchEventArgs(long id, SKTouchAction type, SKPoint location)
        {
            Id = id;
            ActionType = type;
            Location = location;
        }

        public long Id { get; }
        public SKTouchAction ActionType { get; }
        public SKPoint Location { get; }
        public bool Handled { get; set; }
    }

    public static class Extensions
    {
        public static SKColor ToSKColor(this Color color)
        {
            return new SKColor((byte)(color.R * 255), (byte)(color.G * 255), (byte)(color.B * 255), (byte)(color.A * 255));
        }
    }

    public class SKCanvasView : View
    {
        SKBitmap pixels;
        SKSurface surface;
        SKImageInfo info;

        public event EventHandler<SKPaintSurfaceEventArgs> PaintSurface;
        public event EventHandler<SKTouchEventArgs> Touch;

        public bool EnableTouchEvents { get; set; }

        /// <summary>
        /// Paints on a fresh surface over the kept pixels, made anew only when the view's pixel size
        /// has changed.
        /// </summary>
        public void InvalidateSurface()
        {
            var scale = Device.Info.ScalingFactor;
            var width = (int)(Width * scale);
            var height = (int)(Height * scale);
            if (width <= 0 || height <= 0)
                return;
            if (pixels == null || info.Width != width || info.Height != height)
            {
                pixels?.Dispose();
                info = new SKImageInfo(width, height);
                pixels = new SKBitmap(info);
            }
            surface?.Dispose();
            surface = SKSurface.Create(info, pixels.GetPixels(), info.RowBytes);
            PaintSurface?.Invoke(this, new SKPaintSurfaceEventArgs(surface, info));
        }

        /// <summary>
        /// The last painted surface, or null before the first paint.
        /// </summary>
        public SKImage Snapshot()
        {
            return surface?.Snapshot();
        }

        /// <summary>
        /// A touch on the view, at a location in the surface's pixels.
        /// </summary>
        public void OnTouch(SKTouchEventArgs e)
        {
            if (EnableTouchEvents)
                Touch?.Invoke(this, e);
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            InvalidateSurface();
        }
    }
}
