/*
 * Plain record of one sticker's image_data string and its emoji list.
 */
using System.Collections.Generic;
namespace sticker.Models
{
    public class Sticker_iOS
    {
        public string image_data { get; set; }
        public List<string> emojis { get; set; }
    }
}
