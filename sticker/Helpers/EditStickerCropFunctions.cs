/*
 * Switches the EditSticker page between free-hand and rectangle cropping through view-model flags
 * and the page's clip state, and finishes or cancels the crop. These entry points leave only one
 * of bFreeCropping and bRectCropping true, and cancel clears both.
 */
using SkiaSharp;
using sticker.Views;
using sticker.ViewModels;

namespace sticker.Helpers
{
    public class EditStickerCropFunctions
    {
        EditSticker c;
        private ViewModelEditSticker v;

        public EditStickerCropFunctions(EditSticker _this)
        {
            this.c = _this;
            this.v = c.v;
        }

        public void MainCropping()
        {
            v.bFreeCropping = true;
            v.bRectCropping = false;
            v.DisplayCropIcons();
            v.bCurrentOperationLbl = "Free Hand Crop";
        }

        public void FreeCropping()
        {
            // Leaving rectangle mode needs a redraw to remove the drawn rectangle frame.
            if (v.bRectCropping)
            {
                v.bRectCropping = false;
                c.ReDrawAllCanvasItems();
            }
            v.bRectCropping = false;
            v.bFreeCropping = true;
            v.bCurrentOperationLbl = "Free Hand Crop";
        }

        public void RectCropping()
        {
            // A free-hand path from an earlier attempt is dropped before the rectangle takes over.
            if (c.clipPath != null)
            {
                c.clipPath = null;
                c.completedPaths.Clear();
                c.inProgressPaths.Clear();
            }
            // A new rectangle covering the whole desired size is made only on first entry; tapping
            // again keeps the current one.
            if (v.bRectCropping == false)
            {
                var rect = new SKRect(0, 0, c.desiredSize.Width, c.desiredSize.Height);
                c.croppingRect = new CroppingRectangle(rect);
                c.InvalidateRecCrop();
            }
            v.bFreeCropping = false;
            v.bRectCropping = true;
            v.bCurrentOperationLbl = "Square or Rect Crop";
        }

        public void CroppingDone()
        {
            // Selection index 0 is set before InvalidateCropDone so the following redraw shows no
            // selected item.
            c.mClickedCanvasItemIndex = 0;
            c.InvalidateCropDone();
            c.v.bCurrentOperationLbl = string.Empty;
            c.v.DisplayMainIcons();
        }

        public void CroppingCancel()
        {
            // A redraw is needed only when a path or rectangle may be on screen.
            if (c.clipPath != null || v.bRectCropping)
            {
                c.clipPath = null;
                c.completedPaths.Clear();
                c.inProgressPaths.Clear();
                c.ReDrawAllCanvasItems();
            }
            v.bFreeCropping = false;
            v.bRectCropping = false;
            v.bCurrentOperationLbl = string.Empty;
            v.DisplayMainIcons();
        }
    }
}
