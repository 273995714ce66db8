/*
 * Plain pack record with store links, identifier, name, publisher, a tray_image string and a
 * collection of Sticker_iOS entries, all named in snake_case.
 */
using System.Collections.ObjectModel;

namespace sticker.Models
{
    public class StickerPack_iOS
    {
        public string ios_app_store_link { get; set; }
        public string android_play_store_link { get; set; }
        public string identifier { get; set; }
        public string name { get; set; }
        public string publisher { get; set; }
        public string tray_image { get; set; }
        public ObservableCollection<Sticker_iOS> stickers { get; set; }
    }
}
