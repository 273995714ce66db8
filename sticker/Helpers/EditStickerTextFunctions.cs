/*
 * Handles the text tool: opening the add-text pop-up, toggling the font and color panels, and
 * applying a tapped font or color. The choice is stored in the shared Paints.TextPaint, and for
 * color also in Paints.HandDrawPaint, which later text and strokes use. A selected item of a
 * matching type gets a clone of that paint, and the canvas is redrawn.
 */
using System;
using sticker.Models;
using SkiaSharp;
using sticker.Services;
using sticker.Views;
using Xamarin.Forms;
using sticker.ViewModels;

namespace sticker.Helpers
{
    public class EditStickerTextFunctions
    {
        EditSticker c;
        private ViewModelEditSticker v;

        public EditStickerTextFunctions(EditSticker _this)
        {
            this.c = _this;
            this.v = c.v;
        }

        public void Add()
        {
            // Editing a selected text item prefills its text; otherwise the pop-up starts empty.
            if (c.mClickedCanvasItemIndex > 0 && c.CanvasItems[c.mClickedCanvasItemIndex].type == "text")
            {
                v.bEnteredText = c.CanvasItems[c.mClickedCanvasItemIndex].text;
            }
            else
            {
                v.bEnteredText = string.Empty;
            }
            c.ShowAddTextPopUp();
        }

        public void Font()
        {
            // Parks the color panel at the window width and toggles the font panel between 0 and
            // the window width.
            v.bSelectColorX = App.gWindowWidth;
            v.bSelectFontX = (int)v.bSelectFontX == 0 ? App.gWindowWidth : 0;
        }

        public void FontTapped(Fonts _item)
        {
            v.bSelectedFont = _item.iOSFont;
            // Clears every font's flag so only the tapped one stays marked.
            foreach (var b in v.CustomFonts)
            {
                b.selectedFont = false;
            }
            v.CustomFonts[v.CustomFonts.IndexOf(_item)].selectedFont = true;
            if (Device.RuntimePlatform == "iOS")
            {
                // iOS resolves the stored name as a font family.
                Paints.TextPaint.Typeface = SKTypeface.FromFamilyName(v.bSelectedFont);
            }
            else // Android
            {
                // On other platforms the part before the first '#' is loaded as an asset font; a
                // name without '#' is used whole.
                var fontDisplay = v.bSelectedFont.Split('#')[0];
                Paints.TextPaint.Typeface = DependencyService.Get<GetFont>().GetSkiaTypefaceFromAssetFont(fontDisplay);
            }

            // if custom Text is selected then apply the typeface to the item
            if (c.mClickedCanvasItemIndex > 0 && c.CanvasItems[c.mClickedCanvasItemIndex].type == "text")
            {
                // The clone carries the paint's current color too, not only the typeface.
                c.CanvasItems[c.mClickedCanvasItemIndex].paint = Paints.TextPaint.Clone();
                c.ReDrawAllCanvasItems();
            }
        }

        public void Color()
        {
            v.bSelectFontX = App.gWindowWidth;
            v.bSelectColorX = (int)v.bSelectColorX == 0 ? App.gWindowWidth : 0;
        }

        public void ColorTapped(TextColors _item)
        {
            v.bSelectedTextColor = _item.textColor;
            foreach (var b in v.TextColors)
            {
                // Unselected swatches get "White", and the tapped one gets its own color string.
                b.selectedColor = "White";
            }
            v.TextColors[v.TextColors.IndexOf(_item)].selectedColor = _item.textColor;
            Paints.TextPaint.Color = _item.skiaColor;
            // The tapped color also becomes the doodle color.
            Paints.HandDrawPaint.Color = _item.skiaColor;

            // if an item is selected then apply the color to the item
            if (c.mClickedCanvasItemIndex > 0)
            {
                var item = c.CanvasItems[c.mClickedCanvasItemIndex];
                if (item.type == "text")
                {
                    // Cloning TextPaint replaces the whole paint, so the item also takes the
                    // current typeface and text size.
                    c.CanvasItems[c.mClickedCanvasItemIndex].paint = Paints.TextPaint.Clone();
                }
                else if (item.type == "path")
                {
                    c.CanvasItems[c.mClickedCanvasItemIndex].paint = Paints.HandDrawPaint.Clone();
                }
                c.ReDrawAllCanvasItems();
            }
        }

        public void Done()
        {
            v.bCurrentOperationLbl = string.Empty;
            // Redraws only when an item was selected, to remove its frame.
            if (c.mClickedCanvasItemIndex > 0)
            {
                c.mClickedCanvasItemIndex = 0;
                c.ReDrawAllCanvasItems();
            }
            v.DisplayMainIcons();
        }
    }
}
