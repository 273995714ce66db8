/*
 * Plain record of one image search result: its link and displayLink.
 */
namespace sticker.Models
{
    public class ModelSearchImages
    {
        public string link { get; set; }
        public string displayLink { get; set; }
    }
}
