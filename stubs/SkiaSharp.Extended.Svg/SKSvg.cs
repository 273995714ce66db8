// Stand-in for SkiaSharp.Extended.Svg (package SkiaSharp.Svg), which the package registry does
// not serve. It hands the drawing of the SVG on to Svg.Skia; given a canvas size, the picture is
// scaled to fit that size.
using System;
using System.IO;

namespace SkiaSharp.Extended.Svg
{
    public class SKSvg
    {
        readonly SKSize canvasSize;

        public SKSvg()
        {
        }

        public SKSvg(SKSize canvasSize)
        {
            this.canvasSize = canvasSize;
        }

        public SKPicture Picture { get; private set; }

        public SKPicture Load(Stream stream)
        {
            var svg = new global::Svg.Skia.SKSvg();
            Picture = svg.Load(stream);
            if (Picture != null && !canvasSize.IsEmpty)
            {
                var bounds = Picture.CullRect;
                var scale = Math.Min(canvasSize.Width / bounds.Width, canvasSize.Height / bounds.Height);
                using (var recorder = new SKPictureRecorder())
                {
                    var canvas = recorder.BeginRecording(new SKRect(0, 0, canvasSize.Width, canvasSize.Height));
                    canvas.Scale(scale);
                    canvas.DrawPicture(Picture);
                    Picture = recorder.EndRecording();
                }
            }
            return Picture;
        }
    }
}
