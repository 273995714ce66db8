using System;
using SkiaSharp;

namespace sticker.Views
{
    /// <summary>
    /// The rectangle of a rectangle crop. Its corners move within the rectangle it starts as, and
    /// it keeps at least MinimumSize on each side.
    /// </summary>
    public class CroppingRectangle
    {
        const float MinimumSize = 50;

        readonly SKRect maxRect;

        public CroppingRectangle(SKRect rect)
        {
            Rect = maxRect = rect;
        }

        public SKRect Rect { get; private set; }

        /// <summary>
        /// The corner within radius of point: 0 top-left, 1 top-right, 2 bottom-right, 3
        /// bottom-left; -1 for none.
        /// </summary>
        public int HitTest(SKPoint point, float radius)
        {
            var corners = new[] { new SKPoint(Rect.Left, Rect.Top), new SKPoint(Rect.Right, Rect.Top), new SKPoint(Rect.Right, Rect.Bottom), new SKPoint(Rect.Left, Rect.Bottom) };
            return Array.FindIndex(corners, corner => SKPoint.Distance(corner, point) < radius);
        }

        public void MoveCorner(int index, SKPoint point)
        {
            var x = Math.Max(maxRect.Left, Math.Min(maxRect.Right, point.X));
            var y = Math.Max(maxRect.Top, Math.Min(maxRect.Bottom, point.Y));
            var rect = Rect;
            if (index == 0 || index == 3)
                rect.Left = Math.Min(x, rect.Right - MinimumSize);
            else
                rect.Right = Math.Max(x, rect.Left + MinimumSize);
            if (index == 0 || index == 1)
                rect.Top = Math.Min(y, rect.Bottom - MinimumSize);
            else
                rect.Bottom = Math.Max(y, rect.Top + MinimumSize);
            Rect = rect;
        }
    }
}
