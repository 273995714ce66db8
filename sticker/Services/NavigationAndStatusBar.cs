/*
 * Platform contract that reports the navigation bar height and the top and bottom padding.
 */
namespace sticker.Services
{
    public interface NavigationAndStatusBar
    {
        double GetNavigationBarHeight();

        double GetTopPadding();
        double GetBottomPadding();

    }
}
