/*
 * Plain record for one frame list entry; its count, version and sequence are kept as strings, not
 * numbers.
 */
namespace sticker.Models
{
    public class ModelFrameList
    {
        public string FrameID { get; set; }
        public string FrameName { get; set; }
        public string FrameCount { get; set; }
        public string ImageVersion { get; set; }
        public string FileType { get; set; }
        public string Sequence { get; set; }
        public string Orientation { get; set; }
    }
}
