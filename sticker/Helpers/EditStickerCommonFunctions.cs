/*
 * Adds bitmap and text items to the EditSticker page's canvas list, and resets or deletes them.
 * Index 0 of that list is the base item: Reset keeps only it and Delete never removes it. A
 * selection index of 0 means nothing is selected.
 */
using sticker.Models;
using SkiaSharp;
using sticker.Views;
using sticker.ViewModels;

namespace sticker.Helpers
{
    public class EditStickerCommonFunctions
    {
        EditSticker c;
        private ViewModelEditSticker v;

        public EditStickerCommonFunctions(EditSticker _this)
        {
            this.c = _this;
            this.v = c.v;
        }

        public void addBitMapImage(SKBitmap _bitmap)
        {
            SKMatrix matrix = SKMatrix.MakeIdentity();

            // The rect spans the page's full desired size under an identity matrix, so the bitmap
            // is drawn stretched over the whole canvas area.
            SKRect rect = new SKRect(0, 0, c.desiredSize.Width, c.desiredSize.Height);
            c.CanvasItems.Add(new CanvasItem { type = "bitmap", bitmap = _bitmap, matrix = matrix, rect = rect });
        }

        public void addBitMapText(string _text, float _xPosition, float _yPosition, bool _center)
        {
            Paints.TextPaint.MeasureText(_text, ref c.textBounds);
            var matrixText = SKMatrix.MakeIdentity();

            // Text wider than 80% of the window is scaled down to that width, while narrower text
            // keeps its own width unscaled. For example, a 400-wide window caps width at 320, so
            // 640-wide text gets scale 0.5.
            double width = App.gWindowWidth * 0.8;
            if (c.textBounds.Width > width)
            {
                double scale = width / c.textBounds.Width;
                matrixText.ScaleX = (float)scale;
                matrixText.ScaleY = (float)scale;
            }
            else
            {
                width = c.textBounds.Width;
            }

            if (_center)
            {
                // Centres horizontally on the final width; for example, a desired width of 500 and
                // a width of 320 give TransX 90.
                matrixText.TransX = (c.desiredSize.Width - (float)width) / 2;
                matrixText.TransY = c.desiredSize.Height / 2 - c.textBounds.MidY;
            }
            else
            {
                matrixText.TransX = _xPosition;
                matrixText.TransY = _yPosition;
            }

            // Selection box in the item's unscaled units; the matrix applies any scale when the
            // item is drawn.
            var rect = new SKRect(0, 0, c.textBounds.Width, Paints.TextPaint.TextSize * 2);

            // The shared paint is cloned so later font or color changes don't alter this item.
            c.CanvasItems.Add(new CanvasItem { type = "text", text = _text, matrix = matrixText, rect = rect, paint = Paints.TextPaint.Clone() });
        }

        public void Reset()
        {
            // Clears the selection and any hand-drawn paths before keeping only the first item.
            c.mClickedCanvasItemIndex = 0;
            c.completedPaths.Clear();
            c.inProgressPaths.Clear();

            // Reset assumes the list holds at least one item.
            var item = c.CanvasItems[0];
            c.CanvasItems.Clear();
            c.CanvasItems.Add(item);

            c.ReDrawAllCanvasItems();
        }

        public void Delete()
        {
            if (c.mClickedCanvasItemIndex > 0)
            {
                if (c.CanvasItems[c.mClickedCanvasItemIndex] != null)
                {
                    c.CanvasItems.RemoveAt(c.mClickedCanvasItemIndex);
                    c.mClickedCanvasItemIndex = 0;
                    c.ReDrawAllCanvasItems();
                    v.DisplayMainIcons();
                    v.bSelection = false;
                }
            }
        }
    }
}
