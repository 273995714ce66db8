// Stand-in for FFImageLoading.Svg.Forms, which the package registry does not serve: a CachedImage
// that also shows SVG files, drawn at the size the SVG gives.
using System.IO;
using FFImageLoading.Forms;
using SkiaSharp;
using SkiaSharp.Extended.Svg;

namespace FFImageLoading.Svg.Forms
{
    public class SvgCachedImage : CachedImage
    {
        protected override SKBitmap Decode(byte[] data)
        {
            var text = System.Text.Encoding.UTF8.GetString(data, 0, System.Math.Min(data.Length, 256)).TrimStart('\uFEFF', ' ', '\r', '\n', '\t');
            if (!text.StartsWith("<"))
                return base.Decode(data);
            var svg = new SKSvg();
            svg.Load(new MemoryStream(data));
            var bounds = svg.Picture.CullRect;
            var bitmap = new SKBitmap((int)bounds.Width, (int)bounds.Height);
            using (var canvas = new SKCanvas(bitmap))
            {
                canvas.Clear(SKColors.Transparent);
                canvas.DrawPicture(svg.Picture);
            }
            return bitmap;
        }
    }
}
