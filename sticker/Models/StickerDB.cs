/*
 * Plain record of a sticker's image file name and its emoji list.
 */
using System.Collections.Generic;
namespace sticker.Models
{
    public class StickerDB
    {
        public string image_file { get; set; }
        public List<string> emojis { get; set; }
    }
}
