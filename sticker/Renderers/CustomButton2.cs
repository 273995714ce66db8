/*
 * Declares Xamarin.Forms view types: an empty CustomButton2 view, a CustomButton that adds
 * bindable border colour, radius and width to Button, and an empty CustomVisual for IVisual. These
 * classes only hold values and contain no drawing logic.
 */
using Xamarin.Forms;

namespace sticker.Renderers
{
    public class CustomButton2 : View
    {
        public CustomButton2()
        {
        }
    }

    /// <summary>
    /// A Button with its own border colour, radius and width.
    /// </summary>
    public class CustomButton : Button
    {
        public static readonly BindableProperty CustomBorderColorProperty = BindableProperty.Create(nameof(CustomBorderColor), typeof(Color), typeof(CustomButton), Color.Default);
        public Color CustomBorderColor { get { return (Color)GetValue(CustomBorderColorProperty); } set { SetValue(CustomBorderColorProperty, value); } }

        /// <summary>
        /// The default is written 0f because BindableProperty.Create rejects a default whose type
        /// does not match the float return type; a plain 0 would be an int.
        /// </summary>
        public static readonly BindableProperty CustomBorderRadiusProperty = BindableProperty.Create(nameof(CustomBorderRadius), typeof(float), typeof(CustomButton), 0f);
        public float CustomBorderRadius { get { return (float)GetValue(CustomBorderRadiusProperty); } set { SetValue(CustomBorderRadiusProperty, value); } }

        public static readonly BindableProperty CustomBorderWidthProperty = BindableProperty.Create(nameof(CustomBorderWidth), typeof(float), typeof(CustomButton), 0f);
        public float CustomBorderWidth { get { return (float)GetValue(CustomBorderWidthProperty); } set { SetValue(CustomBorderWidthProperty, value); } }
    }

    public class CustomVisual : IVisual
    {
        public CustomVisual()
        {
        }
    }
}
