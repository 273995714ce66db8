/*
 * Turns SVG data and raster images into bitmaps, canvas items or files in the app's documents
 * folder, using SkiaSharp. Both SVG paths load the bytes into an SKSvg, scale the picture evenly
 * so its longer side fits the smaller target side, and centre it through the translation part of
 * one matrix. resizeSVGSaveFile draws that picture onto a transparent bitmap and hands it to
 * saveFile, which encodes the bitmap and clears the image cache entry for the written path. The
 * canvas-item builders read the shared App.gCanvasWidth and App.gCanvasHeight, so these must be
 * set before either builder is called.
 */
using Newtonsoft.Json;
using SkiaSharp;
using SkiaSharp.Extended.Svg;
using System;
using System.IO;
using sticker.Models;

namespace sticker.Helpers
{
    public static class ImageFunctions
    {
        public static void resizeSVGSaveFile(byte[] _bytes, int _desiredWidth, int _desiredHeight, string _fileName, bool _tray = false)
        {
            var svg = new SKSvg();
            Stream _stream = new MemoryStream(_bytes);
            svg.Load(_stream);

            var bounds = svg.Picture.CullRect;
            var max = Math.Max(bounds.Width, bounds.Height);
            // Example: a 200x100 picture into 512x512 gives max 200 and scale 2.56, so it draws at
            // 512x256. TransX is (512-512)/2 = 0 and TransY is (512-256)/2 = 128, which centres it
            // in the bitmap.
            var scale = Math.Min(_desiredWidth, _desiredHeight) / max;
            var scaleMatrix = SKMatrix.MakeScale(scale, scale);
            scaleMatrix.TransX = (_desiredWidth - bounds.Width * scale) / 2f;
            scaleMatrix.TransY = (_desiredHeight - bounds.Height * scale) / 2f;

            var bitmap = new SKBitmap(_desiredWidth, _desiredHeight, false);
            var canvas = new SKCanvas(bitmap);
            canvas.Clear(SKColors.Transparent);
            canvas.SetMatrix(scaleMatrix);
            canvas.DrawPicture(svg.Picture);

            // The bitmap is encoded and written first; the canvas and the bitmap are released only
            // after saveFile returns.
            saveFile(bitmap, _fileName, _tray);
            canvas.Dispose();
            bitmap.Dispose();
        }

        /// <summary>
        /// Decodes from _bytes when given, otherwise from _stream. Returns null if decoding fails.
        /// With _evenScale, the side whose ratio to its target is larger is fitted exactly, and the
        /// other side is scaled by the same ratio and floored, so the result never exceeds the box.
        /// For example, 1000x500 into 512x512 gives ratio 0.512 and a 512x256 result. Without
        /// _evenScale the image is stretched to the exact size.
        /// </summary>
        public static SKBitmap getReSizedBitmap(int _desiredWidth, int _desiredHeight, byte[] _bytes = null, Stream _stream = null, bool _evenScale = true)
        {
            SKBitmap bitmap;
            if (_bytes != null)
                bitmap = SKBitmap.Decode(_bytes);
            else
                bitmap = SKBitmap.Decode(_stream);
            SKImageInfo _image_info = new SKImageInfo(_desiredWidth, _desiredHeight);
            if (bitmap == null) return null;

            if (_evenScale)
            {
                if ((double)bitmap.Width / _desiredWidth >
                    (double)bitmap.Height / _desiredHeight)
                {
                    double _ratio = ((double)_desiredWidth / (double)bitmap.Width);
                    int _newy = (int)Math.Floor(bitmap.Height * _ratio);
                    _image_info.Height = _newy;
                }
                else
                {
                    double _ratio = ((double)_desiredHeight / (double)bitmap.Height);
                    int _newx = (int)Math.Floor(bitmap.Width * _ratio);
                    _image_info.Width = _newx;
                }
            }
            // SKFilterQuality.None samples the nearest pixel, with no smoothing.
            var resized = bitmap.Resize(_image_info, SKFilterQuality.None);
            // The decoded source is released here, and the caller owns the returned bitmap.
            bitmap.Dispose();
            return resized;
        }

        /// <summary>
        /// Keeps the bitmap at its natural size and centres it across App.gCanvasWidth and
        /// vertically within _baseHeight.
        /// </summary>
        public static CanvasItem getBitmapCanvasItem(SKBitmap _bitmap, double _baseHeight)
        {
            var _matrix = SKMatrix.MakeIdentity();
            _matrix.TransX = (float)((App.gCanvasWidth - _bitmap.Width) / 2);
            _matrix.TransY = (float)((_baseHeight - _bitmap.Height) / 2);
            var _rect = new SKRect(0f, 0f, _bitmap.Width, _bitmap.Height);
            return new CanvasItem { type = "bitmap", bitmap = _bitmap, matrix = _matrix, rect = _rect };
        }

        /// <summary>
        /// The scale fits the picture into the desired box, but the offsets centre it on the shared
        /// canvas size, not on that box.
        /// </summary>
        public static CanvasItem resizeSVGCanvasItem(byte[] _bytes, int _desiredWidth, int _desiredHeight)
        {
            var svg = new SKSvg();
            Stream _stream = new MemoryStream(_bytes);
            svg.Load(_stream);
            var bounds = svg.Picture.CullRect;
            var max = Math.Max(bounds.Width, bounds.Height);
            var scale = Math.Min(_desiredWidth, _desiredHeight) / max;
            var scaleMatrix = SKMatrix.MakeScale(scale, scale);
            // The scaled picture is centred on the canvas.
            scaleMatrix.TransX = (float)(App.gCanvasWidth - bounds.Width * scale) / 2f;
            scaleMatrix.TransY = (float)(App.gCanvasHeight - bounds.Height * scale) / 2f;
            // The rect keeps the unscaled bounds; the matrix carries the scale and the offset.
            var _rect = new SKRect(0f, 0f, bounds.Width, bounds.Height);
            return new CanvasItem { type = "svg", svg = svg, matrix = scaleMatrix, rect = _rect };
        }

        /// <summary>
        /// _file is a manifest resource name in App.gAssembly.
        /// </summary>
        public static SKSvg LoadSVG(string _file)
        {
            System.Reflection.Assembly assembly = App.gAssembly;
            Stream stream = assembly.GetManifestResourceStream(_file);
            SKSvg _svg = new SKSvg();
            _svg.Load(stream);
            return _svg;
        }

        public static void saveFile(SKBitmap _bitmap, string _fileName, bool _tray = false)
        {
            // _tray selects PNG, otherwise WebP, and quality 50 is passed for either format. The
            // file goes under App.gDocumentsPath and replaces any file with that name.
            var image = SKImage.FromBitmap(_bitmap);
            SKData _data;
            if (_tray)
                _data = image.Encode(SKEncodedImageFormat.Png, 50);
            else
                _data = image.Encode(SKEncodedImageFormat.Webp, 50);
            var filename = Path.Combine(App.gDocumentsPath, _fileName);
            File.WriteAllBytes(filename, _data.ToArray());
            _data.Dispose();
            image.Dispose();
            // Without this, the loader could show a cached copy of the file instead of the new
            // one. The task is not awaited, so saveFile may return before the cache entry is
            // cleared.
            FFImageLoading.ImageService.Instance.InvalidateCacheEntryAsync(filename, FFImageLoading.Cache.CacheType.All, true);
        }
    }
}
