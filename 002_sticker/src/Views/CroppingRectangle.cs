using SkiaSharp;

namespace sticker.Views
{
    /// <summary>
    /// The rectangle of a rectangle crop.
    /// </summary>
    public class CroppingRectangle
    {
        public CroppingRectangle(SKRect rect)
        {
            Rect = rect;
        }

        public SKRect Rect { get; }
    }
}
