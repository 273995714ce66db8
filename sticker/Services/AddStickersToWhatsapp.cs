/*
 * Platform contract for adding a sticker pack to WhatsApp; the iOS method takes JSON.
 */
namespace sticker.Services
{
    public interface AddStickersToWhatsapp
    {
        void AddStickers(string identifier, string stickerPackName);

        void AddStickers_iOS(string json);
    }
}
