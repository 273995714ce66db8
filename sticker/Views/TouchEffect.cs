/*
 * Declares the event data for a touch and the cross-platform effect that carries it. The effect is
 * resolved by the name "XamarinDocs.TouchEffect", and OnTouchAction forwards each touch to
 * TouchAction subscribers.
 */
using System;
using Xamarin.Forms;

namespace sticker.Views
{
    public class TouchActionEventArgs : EventArgs
    {
        public TouchActionEventArgs(long id, TouchActionType type, Point location, bool isInContact)
        {
            Id = id;
            Type = type;
            Location = location;
            IsInContact = isInContact;
        }

        /// <summary>
        /// The private setters mean the values are fixed once the constructor has set them.
        /// </summary>
        public long Id { private set; get; }

        public TouchActionType Type { private set; get; }

        public Point Location { private set; get; }

        public bool IsInContact { private set; get; }
    }

    public class TouchEffect : RoutingEffect
    {
        public event TouchActionEventHandler TouchAction;

        public TouchEffect() : base("XamarinDocs.TouchEffect")
        {

        }

        /// <summary>
        /// Only stored here; nothing in this class reads it.
        /// </summary>
        public bool Capture { get; set; }

        public void OnTouchAction(Element element, TouchActionEventArgs args)
        {
            // Passes the element as the sender. With no subscribers, the call does nothing.
            TouchAction?.Invoke(element, args);
        }
    }
}
