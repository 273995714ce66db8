/*
 * Root objects for pack JSON, each wrapping one StickerPacks collection; ContentFileFunctions
 * reads and writes the first.
 */
using MvvmHelpers;

namespace sticker.Models
{
    public class StickerPackJson
    {
        public ObservableRangeCollection<StickerPack> StickerPacks { get; set; }
    }

    //WhatsApp Json Properties
    public class StickerPackJsonWhatsApp
    {
        public ObservableRangeCollection<StickerPack> StickerPacks { get; set; }
    }
}
