/*
 * Plain pack record with identifier, name, tray image file and an ObservableCollection of
 * StickerDB entries.
 */
using System.Collections.ObjectModel;

namespace sticker.Models
{
    public class StickerPackDB
    {
        public string identifier { get; set; }
        public string name { get; set; }
        public string tray_image_file { get; set; }
        public ObservableCollection<StickerDB> stickers { get; set; }
    }
}
