/*
 * Renders the EditSticker canvas for each mode string the page passes to OnCanvasViewPaintSurface.
 * The modes cover full redraws of the item list, single-item draws, live stroke drawing, the
 * rectangle-crop overlay, and crops, shares or saves built from a snapshot of the drawn surface.
 * Items are drawn in list order, each under its own matrix, with a frame and three corner icons
 * around the selected item. The crop, share and save modes first redraw all items, so their
 * snapshot holds the current picture. A crop then replaces the whole item list with one bitmap
 * item.
 */
using System;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using sticker.Models;
using sticker.Services;
using sticker.Views;
using Xamarin.Forms;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System.IO;
using System.Reflection;
using FFImageLoading;
using FFImageLoading.Cache;
using SkiaSharp.Extended.Svg;
using sticker.ViewModels;

namespace sticker.Helpers
{
    /// <summary>
    /// This class provides the paint surface implementation steps for each modes in EditSticker Page.
    /// </summary>
    public class EditStickerPaintFunctions
    {
        EditSticker c;
        private ViewModelEditSticker v;

        /// <summary>
        /// c.v must be set before this helper is built. The three selection icons are loaded once
        /// here from embedded resources.
        /// </summary>
        public EditStickerPaintFunctions(EditSticker _this)
        {
            this.c = _this;
            this.v = c.v;

            this.mScaleIconSVG = LoadSVGIcon("sticker.Assets.scale.svg");
            this.mRotateIconSVG = LoadSVGIcon("sticker.Assets.rotate.svg");
            this.mDeleteIconSVG = LoadSVGIcon("sticker.Assets.delete.svg");
        }

        /// <summary>
        /// Stays identity. Setting it resets the canvas matrix left by the last drawn item before
        /// the crop overlay is drawn in surface coordinates.
        /// </summary>
        private SKMatrix CropRectMatrix = SKMatrix.MakeIdentity();

        // Rect Stroke
        private SKPaint cornerStroke = new SKPaint
        {
            Style = SKPaintStyle.Stroke,
            Color = SKColors.Black,
            StrokeWidth = 10
        };
        private SKPaint edgeStroke = new SKPaint
        {
            Style = SKPaintStyle.Stroke,
            Color = SKColors.Black,
            StrokeWidth = 5
        };

        // SVG File Icons
        private SKSvg mScaleIconSVG;
        private SKSvg mRotateIconSVG;
        private SKSvg mDeleteIconSVG;

        /// <summary>
        /// Length in pixels of each arm of the L-shaped corner marks.
        /// </summary>
        private const int CORNER = 50;

        public void OnCanvasViewPaintSurface(object sender, SKPaintSurfaceEventArgs e, string mode)
        {
            // get the canvas
            var canvas = e.Surface.Canvas;

            // Unknown modes draw nothing. "handdraw" and "drawsingleobject" skip the clear and
            // paint over what is already on the surface.
            switch (mode)
            {
                case "redrawallobjects":
                    canvas.Clear();
                    reDrawAllObjects(e);
                    break;
                case "rectclip":
                    canvas.Clear();
                    rectClipImageAndDraw(e);
                    break;
                case "handdraw":
                    HandDraw(e);
                    break;
                case "drawsingleobject":
                    drawSingleObject(e);
                    break;
                case "clip":
                    canvas.Clear();
                    reDrawAllObjects(e);
                    Clip(e);
                    break;
                case "savephoto":
                    canvas.Clear();
                    reDrawAllObjects(e);
                    SavePhoto(e);
                    break;
                case "savesticker":
                    canvas.Clear();
                    reDrawAllObjects(e);
                    SaveSticker(e);
                    break;
            }
        }

        public void HandDraw(SKPaintSurfaceEventArgs e)
        {
            // A bCroppingX of 0 selects the crop-path branch; any other value treats strokes as
            // doodles.
            if ((int)v.bCroppingX == 0)
            {
                // Every completed path is drawn and assigned in turn, so clipPath ends as the last
                // completed path.
                foreach (SKPath path in c.completedPaths)
                {
                    e.Surface.Canvas.DrawPath(path, Paints.CropDrawPaint);
                    c.clipPath = path;
                }
                foreach (SKPath path in c.inProgressPaths.Values)
                {
                    e.Surface.Canvas.DrawPath(path, Paints.CropDrawPaint);
                }
            }
            else
            {
                // Completed strokes move to the current stack with a clone of the paint in use
                // now, so later color changes leave them as drawn. completedPaths is then emptied
                // so the same strokes are not moved twice.
                foreach (SKPath path in c.completedPaths)
                {
                    c.completedPathsCurrentStack.Add((path, Paints.HandDrawPaint.Clone()));
                }
                c.completedPaths.Clear();
                // Only in-progress strokes are drawn here.
                foreach (SKPath path in c.inProgressPaths.Values)
                {
                    e.Surface.Canvas.DrawPath(path, Paints.HandDrawPaint);
                }
            }
        }

        public void Clip(SKPaintSurfaceEventArgs e)
        {
            // With no path and no rectangle nothing is cropped, but both crop flags are still
            // cleared below.
            if (c.clipPath != null || v.bRectCropping)
            {
                // The crop reads pixels from a snapshot of the already-redrawn surface; CroppingDone
                // clears the selection, so no selection frame or icon is included.
                var snapShotBmp = SKBitmap.FromImage(e.Surface.Snapshot());
                SKRect rect;
                if (v.bRectCropping)
                {
                    rect = c.croppingRect.Rect;
                }
                else
                {
                    rect = c.clipPath.Bounds;
                }

                // Size is truncated to whole pixels; for example, 200.6 × 150.2 bounds give a 200
                // × 150 bitmap.
                var newBitmap = new SKBitmap((int)rect.Width, (int)rect.Height, false);
                var newCanvas = new SKCanvas(newBitmap);
                newCanvas.Clear();

                if (v.bRectCropping)
                {
                    // The rectangle clip is rebased at the origin of the new bitmap.
                    var croppingRect = new SKRect(0, 0, c.croppingRect.Rect.Width, c.croppingRect.Rect.Height);
                    newCanvas.ClipRect(croppingRect, SKClipOperation.Intersect);
                }
                else
                {
                    var matrix = SKMatrix.MakeIdentity();
                    // Moves the path so its bounds start at the origin of the new bitmap. This
                    // changes c.clipPath itself, which is discarded once the crop ends.
                    matrix.TransX = matrix.TransX - c.clipPath.Bounds.Left;
                    matrix.TransY = matrix.TransY - c.clipPath.Bounds.Top;
                    c.clipPath.Transform(matrix);
                    newCanvas.ClipPath(c.clipPath, SKClipOperation.Intersect, false);
                }

                // Copies the snapshot region under rect onto the new bitmap at (0, 0), through the
                // clip set above.
                SKRect dest = new SKRect(0, 0, rect.Width, rect.Height);
                SKRect source = new SKRect(rect.Left, rect.Top, rect.Right, rect.Bottom);
                newCanvas.DrawBitmap(snapShotBmp, source, dest);

                var croppedImageStream = SKImage.FromBitmap(newBitmap).Encode().AsStream();
                // Every earlier item is dropped, so the cropped bitmap becomes the only item and
                // the new base item at index 0.
                c.CanvasItems.Clear();
                // The crop is fitted to the canvas.
                var bitmap = ImageFunctions.getReSizedBitmap((int)App.gCanvasWidth, (int)v.bCanvasHeight, null, croppedImageStream, true);
                CanvasItem item = ImageFunctions.getBitmapCanvasItem(bitmap, v.bCanvasHeight);
                c.CanvasItems.Add(item);
                // The surface is cleared and only the new item is drawn, replacing the redraw done
                // before Clip.
                e.Surface.Canvas.Clear();
                drawObject(e, item);

                c.clipPath = null;
                c.completedPaths.Clear();
                c.inProgressPaths.Clear();
            }
            v.bFreeCropping = false;
            v.bRectCropping = false;
            v.DisplayMainIcons();
        }

        public void reDrawAllObjects(SKPaintSurfaceEventArgs e)
        {
            // List order sets stacking: later items are drawn over earlier ones.
            foreach (var item in c.CanvasItems)
            {
                drawObject(e, item);
            }
            // The item at index 0 is never shown as selected.
            if (c.mClickedCanvasItemIndex > 0)
            {
                var selectedObject = c.CanvasItems[c.mClickedCanvasItemIndex];
                var rect = selectedObject.rect;
                // The frame uses the item's matrix, so it is scaled and rotated with the item.
                e.Surface.Canvas.SetMatrix(selectedObject.matrix);
                e.Surface.Canvas.DrawRect(rect, Paints.SelectPaint);

                // Icon positions are the rect corners mapped to screen coordinates. The 20 offset
                // centres each 40 × 40 icon on its corner under a plain translation, so the icons
                // never rotate. Scale sits at bottom-left, rotate at bottom-right and delete at
                // top-left.
                SKPoint point = selectedObject.matrix.MapPoint(rect.Left, rect.Bottom);
                e.Surface.Canvas.SetMatrix(SKMatrix.MakeTranslation(point.X - 20, point.Y - 20));
                e.Surface.Canvas.DrawPicture(mScaleIconSVG.Picture);

                point = selectedObject.matrix.MapPoint(rect.Right, rect.Bottom);
                e.Surface.Canvas.SetMatrix(SKMatrix.MakeTranslation(point.X - 20, point.Y - 20));
                e.Surface.Canvas.DrawPicture(mRotateIconSVG.Picture);

                point = selectedObject.matrix.MapPoint(rect.Left, rect.Top);
                e.Surface.Canvas.SetMatrix(SKMatrix.MakeTranslation(point.X - 20, point.Y - 20));
                e.Surface.Canvas.DrawPicture(mDeleteIconSVG.Picture);
            }
        }

        public void drawSingleObject(SKPaintSurfaceEventArgs e)
        {
            // Draws only the last item over existing content, with no clear; the list must not be
            // empty.
            CanvasItem lastItem = c.CanvasItems[c.CanvasItems.Count - 1];
            drawObject(e, lastItem);
        }

        public void drawObject(SKPaintSurfaceEventArgs e, CanvasItem _item)
        {
            // SetMatrix replaces rather than combines, so each item is placed by its own matrix
            // alone.
            e.Surface.Canvas.SetMatrix(_item.matrix);
            // Any type string not matched below draws nothing.
            if (_item.type == "bitmap")
            {
                e.Surface.Canvas.DrawBitmap(_item.bitmap, _item.rect);
            }
            else if (_item.type == "text")
            {
                // The baseline is at y = TextSize, so the top of the text sits near the item's
                // origin.
                e.Surface.Canvas.DrawText(_item.text, 0, _item.paint.TextSize, _item.paint);
            }
            else if (_item.type == "path")
            {
                e.Surface.Canvas.DrawPath(_item.path, _item.paint);
            }
            else if (_item.type == "svg")
            {
                e.Surface.Canvas.DrawPicture(_item.svg.Picture);
            }
            else if (_item.type == "default")
            {
                // DrawColor fills the whole clip with white regardless of the matrix.
                e.Surface.Canvas.DrawColor(SKColors.White);
            }
        }

        public void rectClipImageAndDraw(SKPaintSurfaceEventArgs e)
        {
            var info = e.Info;
            var canvas = e.Surface.Canvas;

            // Fits the desired size into the surface while keeping its aspect ratio. For example,
            // a 1000 × 1500 surface with a 500 × 500 desired size gives scale 2, x 0 and y 250.
            float scale = Math.Min(info.Width / c.desiredSize.Width, info.Height / c.desiredSize.Height);
            float x = (info.Width - scale * c.desiredSize.Width) / 2;
            float y = (info.Height - scale * c.desiredSize.Height) / 2;

            // Items are drawn first so the rectangle overlay sits on top of them.
            reDrawAllObjects(e);
            #region Rect Sketching
            // Create and scale a transformation matrix
            SKMatrix scaleMatrix = SKMatrix.MakeIdentity();
            scaleMatrix.SetScaleTranslate(scale, scale, x, y);

            // Set the crop rectangle matrix
            canvas.SetMatrix(CropRectMatrix);

            // Display the rectangle
            SKRect rect = scaleMatrix.MapRect(c.croppingRect.Rect);
            canvas.DrawRect(rect, edgeStroke);

            // Display the corners
            using (SKPath path = new SKPath())
            {
                // Upper-left corner
                path.MoveTo(rect.Left, rect.Top + CORNER);
                path.LineTo(rect.Left, rect.Top);
                path.LineTo(rect.Left + CORNER, rect.Top);

                // Upper-right corner
                path.MoveTo(rect.Right - CORNER, rect.Top);
                path.LineTo(rect.Right, rect.Top);
                path.LineTo(rect.Right, rect.Top + CORNER);

                // Lower-right corner
                path.MoveTo(rect.Right, rect.Bottom - CORNER);
                path.LineTo(rect.Right, rect.Bottom);
                path.LineTo(rect.Right - CORNER, rect.Bottom);

                // Lower-left corner
                path.MoveTo(rect.Left + CORNER, rect.Bottom);
                path.LineTo(rect.Left, rect.Bottom);
                path.LineTo(rect.Left, rect.Bottom - CORNER);

                canvas.DrawPath(path, cornerStroke);
            }

            // Stores the inverse of the display mapping on the page. The rectangle itself is kept
            // in desired-size coordinates and shown through scaleMatrix.
            scaleMatrix.TryInvert(out c.inverseBitmapMatrix);
            #endregion
        }

        public async void SavePhoto(SKPaintSurfaceEventArgs e)
        {
            // create an image of the surface and then show sharing
            SKImage image = SKImage.FromBitmap(SKBitmap.FromImage(e.Surface.Snapshot()));
            // Encode with no arguments yields PNG data.
            SKData _data = image.Encode();
            try
            {
                // Asks for storage permission only when it is not yet granted, then checks again.
                // If it is still denied, nothing is shared and no alert is shown.
                if (await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage) != PermissionStatus.Granted)
                {
                    await Utils.CheckPermissions(Permission.Storage);
                }
                if (await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage) == PermissionStatus.Granted)
                {
                    DependencyService.Get<IShare>().SharePhoto(_data.ToArray());
                }
            }
            catch (Exception)
            {
                // Any exception from the permission calls or from sharing ends here.
                await c.DisplayAlert("Share", "No Permission to share the image", "OK");
            }
        }

        public async void SaveSticker(SKPaintSurfaceEventArgs e)
        {
            // create an image of the surface and then save it
            SKBitmap stickerBitmap = SKBitmap.FromImage(e.Surface.Snapshot());
            // The tray title selects a 96 × 96 PNG written to the pack's tray file; any other
            // title writes a 512 × 512 WebP sticker. Both use quality 50 and no filtering on
            // resize.
            if (c.Title == "WhatsApp Sticker Tray")
            {
                SKImageInfo stickerInfoTray = new SKImageInfo(96, 96);
                stickerBitmap = stickerBitmap.Resize(stickerInfoTray, SKFilterQuality.None);
                SKData data = SKImage.FromBitmap(stickerBitmap).Encode(SKEncodedImageFormat.Png, 50);
                if (!Directory.Exists(App.gDocumentsPath))
                {
                    Directory.CreateDirectory(App.gDocumentsPath);
                }
                string trayFileName = Path.Combine(App.gDocumentsPath, c.stickerPack.tray_image_file);
                File.WriteAllBytes(trayFileName, data.ToArray());
                // Evicts the cached image for this path so image views load the new file rather
                // than the old one.
                await ImageService.Instance.InvalidateCacheEntryAsync(trayFileName, CacheType.All, true);
                c.stickerPack.tray_image_url = c.stickerPack.tray_image_url;
            }
            else
            {
                SKImageInfo stickerInfo = new SKImageInfo(512, 512);
                stickerBitmap = stickerBitmap.Resize(stickerInfo, SKFilterQuality.None);
                SKData data = SKImage.FromBitmap(stickerBitmap).Encode(SKEncodedImageFormat.Webp, 50);
                string fileName = Path.Combine(App.gDocumentsPath, c.sticker.image_file);
                File.WriteAllBytes(fileName, data.ToArray());
                await ImageService.Instance.InvalidateCacheEntryAsync(fileName, CacheType.All, true);
                c.sticker.image_url = c.sticker.image_url;
            }
            // Leaves the editor once the file is written.
            await c.Navigation.PopAsync();
        }

        //Helper Functions
        private SKSvg LoadSVGIcon(string _file)
        {
            // Reads the embedded resource by manifest name from the assembly holding the page's
            // type.
            Stream stream = c.GetType().GetTypeInfo().Assembly.GetManifestResourceStream(_file);
            // Sets the SVG's drawing size to 40 × 40, matching the 20-pixel centring offset in
            // reDrawAllObjects.
            SKSvg svg = new SKSvg(new SKSize(40, 40));
            svg.Load(stream);

            return svg;
        }
    }
}
