/*
 * Describes one item drawn on a SkiaSharp canvas, which may carry a bitmap, text, an SVG or a
 * path, along with its matrix, bounds, paint, crop flag and angle.
 */
using System.Numerics;

using SkiaSharp;

using SkiaSharp.Extended.Svg;

namespace sticker.Models
{
    public class CanvasItem
    {
        public int id { get; set; }
        public string type { get; set; }
        public SKBitmap bitmap { get; set; }
        public string text { get; set; }
        public SKSvg svg { get; set; }
        public SKPath path { get; set; }
        public SKMatrix matrix { get; set; }
        public SKRect rect { get; set; }
        public SKPaint paint { get; set; }
        public bool cropped { get; set; }
        public float angle { get; set; }
    }
}
