using Xamarin.Forms;

namespace sticker.Views
{
    /// <summary>
    /// Holds a page's main layout, MainGrid, as its content.
    /// </summary>
    public class BaseContentPage : ContentView
    {
        public bool HasNavigationBar { get; set; }

        public View MainGrid
        {
            get { return Content; }
            set { Content = value; }
        }
    }
}
