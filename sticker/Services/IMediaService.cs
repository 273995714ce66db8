/*
 * Platform contracts for resizing image bytes and for picking photos from, or saving them to, the
 * photo library.
 */
using System.IO;
using System.Threading.Tasks;

namespace sticker.Services
{
    public interface IMediaService
    {
        byte[] ResizeImage(byte[] imageData, float width, float height);
    }
    public interface PhotoLibrary
    {
        Task<Stream> PickPhotoAsync();
        Task<bool> SavePhotoAsync(byte[] data, string folder, string filename);
    }
}
