/*
 * Drives the doodle tool: it toggles the size and color panels and turns the strokes collected in
 * completedPathsCurrentStack into separate path items on the canvas list. Clear discards those
 * strokes before they become items.
 */
using SkiaSharp;
using sticker.Models;
using sticker.Views;
using Xamarin.Forms;
using sticker.ViewModels;

namespace sticker.Helpers
{
    public class EditStickerHandDrawFunctions
    {
        EditSticker c;
        private ViewModelEditSticker v;

        public EditStickerHandDrawFunctions(EditSticker _this)
        {
            this.c = _this;
            this.v = c.v;
        }

        public void MainHandDraw()
        {
            v.DisplayHandDrawIcons();
            v.bCurrentOperationLbl = "Hand Draw (Doodle)";
        }

        public void Size()
        {
            // Opening the size panel parks the color panel at the window width and toggles the
            // size panel between 0 and the window width; Color mirrors this.
            v.bSelectColorX = App.gWindowWidth;
            v.bLineSizeSlidingX = (int)v.bLineSizeSlidingX == 0 ? App.gWindowWidth : 0;
        }

        public void Color()
        {
            v.bLineSizeSlidingX = App.gWindowWidth;
            v.bSelectColorX = (int)v.bSelectColorX == 0 ? App.gWindowWidth : 0;
        }

        public void Clear()
        {
            // Only uncommitted strokes are dropped; strokes already turned into canvas items stay.
            c.completedPathsCurrentStack.Clear();
            c.ReDrawAllCanvasItems();
        }

        public void Done()
        {
            v.bMainIconsX = 0;
            foreach (var (path, strokePaint) in c.completedPathsCurrentStack)
            {
                SKMatrix itemMatrix = SKMatrix.MakeIdentity();
                // itemMatrix puts the item back where it was drawn, and the path itself is moved to
                // the origin. Together they leave its on-screen position unchanged.
                itemMatrix.TransX = path.Bounds.Left;
                itemMatrix.TransY = path.Bounds.Top;

                SKMatrix matrix = SKMatrix.MakeIdentity();
                // For example, bounds starting at (120, 80) shift the path by (-120, -80), while
                // the item matrix adds (120, 80) back.
                matrix.TransX = matrix.TransX - path.Bounds.Left;
                matrix.TransY = matrix.TransY - path.Bounds.Top;
                path.Transform(matrix);

                // After the shift the bounds start at the origin, so their width and height give
                // the selection box.
                SKRect rect = new SKRect(0, 0, path.Bounds.Width, path.Bounds.Height);
                CanvasItem item = new CanvasItem
                {
                    type = "path",
                    path = path,
                    matrix = itemMatrix,
                    rect = rect,
                    paint = strokePaint
                };
                // Each stroke becomes its own selectable item with the paint it was drawn with.
                c.CanvasItems.Add(item);
            }
            // Emptying the stack keeps committed strokes from being added again on the next Done.
            c.completedPathsCurrentStack.Clear();
            // Redraws only when an item was selected, to remove its frame.
            if (c.mClickedCanvasItemIndex > 0)
            {
                c.mClickedCanvasItemIndex = 0;
                c.ReDrawAllCanvasItems();
            }
            v.bCurrentOperationLbl = string.Empty;
            v.DisplayMainIcons();
        }
    }
}
