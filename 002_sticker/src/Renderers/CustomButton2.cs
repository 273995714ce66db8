using Xamarin.Forms;

namespace sticker.Renderers
{
    /// <summary>
    /// Has no members of its own; only its type sets it apart.
    /// </summary>
    public class CustomButton2 : View
    {
        public CustomButton2()
        {
        }
    }

    public class CustomVisual : IVisual
    {
        public CustomVisual()
        {
        }
    }
}
