/*
 * Platform contract for rating an app, identified by its ID.
 */
namespace sticker.Services
{
    public interface RateTheApp
    {
        void Rate(string appId);
    }
}
