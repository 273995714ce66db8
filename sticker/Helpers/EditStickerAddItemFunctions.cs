/*
 * Opens the add-item sources for the EditSticker page and, for photos, appends a new bitmap item
 * to the page's canvas list. Library choices close the add-items pop-up and push a modal page that
 * receives the page itself. Photo and camera choices await the platform picker, turn the stream
 * into a canvas item and redraw the whole canvas.
 */
using System;
using System.Threading.Tasks;
using sticker.Models;
using sticker.Services;
using sticker.Views;
using Xamarin.Forms;

namespace sticker.Helpers
{
    public class EditStickerAddItemFunctions
    {
        EditSticker c;
        private sticker.ViewModels.ViewModelEditSticker v;

        public EditStickerAddItemFunctions(EditSticker _this)
        {
            this.c = _this;
            this.v = c.v;
        }

        public void Emojis()
        {
            c.CloseAddItemsPopUp();
            c.Navigation.PushModalAsync(new EmojisStickersLibrary(c, "EditSticker", null, null, false));
        }

        public void SearchImages()
        {
            c.CloseAddItemsPopUp();
            c.Navigation.PushModalAsync(new SearchImagesPage(c));
        }

        public void Frames()
        {
            c.CloseAddItemsPopUp();
            // Same library page as Emojis; the final true argument is the only difference between
            // the two entries.
            c.Navigation.PushModalAsync(new EmojisStickersLibrary(c, "EditSticker", null, null, true));
        }

        public void Dialogues()
        {
            c.CloseAddItemsPopUp();
            c.Navigation.PushModalAsync(new DialoguesLibrary(c));
        }

        public void Gallery()
        {
        }

        public async Task Photo()
        {
            // Marks the view model busy for the whole pick. The flag is cleared after the pop-up
            // closes, whether or not a photo was chosen.
            v.bIsBusy = true;
            var photoStream = await App.photoFunctions.PickPhoto();
            // A null stream, as when the picker returns nothing, adds no item and skips the
            // redraw.
            if (photoStream != null)
            {
                var bitmap = ImageFunctions.getReSizedBitmap(500, 500, null, photoStream, true);
                var photo = ImageFunctions.getBitmapCanvasItem(bitmap, c.v.bCanvasHeight);
                c.CanvasItems.Add(photo);

                c.ReDrawAllCanvasItems();
            }
            c.CloseAddItemsPopUp();
            v.bIsBusy = false;
        }

        public async Task Camera()
        {
            v.bIsBusy = true;
            // Same flow as Photo, with the camera as the source.
            var photoStream = await App.photoFunctions.TakePhoto();
            if (photoStream != null)
            {
                var bitmap = ImageFunctions.getReSizedBitmap(500, 500, null, photoStream, true);
                var photo = ImageFunctions.getBitmapCanvasItem(bitmap, c.v.bCanvasHeight);
                c.CanvasItems.Add(photo);

                c.ReDrawAllCanvasItems();
            }
            c.CloseAddItemsPopUp();
            v.bIsBusy = false;
        }
    }
}
