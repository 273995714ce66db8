/*
 * Plain record for one sticker list entry; count, version and sequence are strings, so callers
 * parse them before any arithmetic.
 */
namespace sticker.Models
{
    public class ModelStickerList
    {
        public string StickerID { get; set; }
        public string StickerName { get; set; }
        public string StickerCount { get; set; }
        public string ImageVersion { get; set; }
        public string FileType { get; set; }
        public string Sequence { get; set; }
        public string Orientation { get; set; }
    }
}
