// Stand-in for Syncfusion.Buttons.XForms' SfButton, which the package registry does not serve: a
// border holding a label with the button's text, that runs its Command when tapped.
using System.Windows.Input;
using Syncfusion.XForms.Border;
using Xamarin.Forms;

namespace Syncfusion.XForms.Buttons
{
    public class SfButton : SfBorder
    {
        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(SfButton), null,
                propertyChanged: (b, o, n) => ((SfButton)b).tap.Command = (ICommand)n);

        readonly Label label = new Label { HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center };
        readonly TapGestureRecognizer tap = new TapGestureRecognizer();

        public SfButton()
        {
            Content = label;
            GestureRecognizers.Add(tap);
        }

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        /// <summary>
        /// Text and the font settings are plain properties handed to the label, not bindable
        /// properties as in SfButton, so XAML bindings cannot target them.
        /// </summary>
        public string Text { get { return label.Text; } set { label.Text = value; } }
        public Color TextColor { get { return label.TextColor; } set { label.TextColor = value; } }
        public FontAttributes FontAttributes { get { return label.FontAttributes; } set { label.FontAttributes = value; } }
        public string FontFamily { get { return label.FontFamily; } set { label.FontFamily = value; } }

        [TypeConverter(typeof(FontSizeConverter))]
        public double FontSize { get { return label.FontSize; } set { label.FontSize = value; } }
    }
}
