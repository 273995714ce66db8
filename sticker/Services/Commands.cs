using System.Windows.Input;
using Xamarin.Forms;

namespace sticker.Services
{
    /// <summary>
    /// Attached Tap command and its parameter: setting Tap on a view adds the CommandsRoutingEffect,
    /// whose platform effect runs the command when the view is tapped.
    /// </summary>
    public static class Commands
    {
        public static readonly BindableProperty TapProperty = BindableProperty.CreateAttached(
            "Tap", typeof(ICommand), typeof(Commands), null, propertyChanged: OnTapChanged);

        public static readonly BindableProperty TapParameterProperty = BindableProperty.CreateAttached(
            "TapParameter", typeof(object), typeof(Commands), null);

        public static ICommand GetTap(BindableObject view) => (ICommand)view.GetValue(TapProperty);
        public static void SetTap(BindableObject view, ICommand value) => view.SetValue(TapProperty, value);
        public static object GetTapParameter(BindableObject view) => view.GetValue(TapParameterProperty);
        public static void SetTapParameter(BindableObject view, object value) => view.SetValue(TapParameterProperty, value);

        static void OnTapChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is View view && oldValue == null && newValue != null)
                view.Effects.Add(new CommandsRoutingEffect());
        }
    }
}
