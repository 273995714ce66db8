/*
 * Touch event delegate and the stages a touch action can report.
 */
using Xamarin.Forms;

namespace sticker.Views
{
    public delegate void TouchActionEventHandler(object sender, TouchActionEventArgs args);
    public enum TouchActionType { Entered, Pressed, Moved, Released, Exited, Cancelled }
}
