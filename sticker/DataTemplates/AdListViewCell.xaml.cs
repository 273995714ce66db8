/*
 * Code-behind for the list cell shown for "Ad" groups; it only loads its XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sticker.DataTemplates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AdListViewCell : ViewCell
    {
        public AdListViewCell()
        {
            InitializeComponent();
        }
    }
}
