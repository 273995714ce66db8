/*
 * Plain holder for a single dialogue string, with no change notification.
 */
namespace sticker.Models
{
    public class MDialogue
    {
        public string dialogue { get; set; }
    }
}
