/*
 * When attached, finds the event named by EventName on the view's runtime type by reflection and
 * builds a delegate of that event's handler type over the private OnEvent. It then subscribes that
 * delegate. Detaching removes the same delegate, which is why the event and the delegate are both
 * kept in fields. EventName must be set before the behavior is attached. Changing it afterwards
 * does not move the subscription.
 */
using System;
using System.Reflection;
using System.Windows.Input;
using Xamarin.Forms;

namespace sticker.Helpers
{
    /// <summary>
    /// Runs Command when the view raises the event named EventName, with the event's args as the
    /// command's parameter.
    /// </summary>
    public class EventToCommandBehavior : BehaviorBase<View>
    {
        public static readonly BindableProperty EventNameProperty =
            BindableProperty.Create(nameof(EventName), typeof(string), typeof(EventToCommandBehavior), null);
        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(EventToCommandBehavior), null);

        EventInfo eventInfo;
        Delegate eventHandler;

        public string EventName
        {
            get { return (string)GetValue(EventNameProperty); }
            set { SetValue(EventNameProperty, value); }
        }

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        protected override void OnAttachedTo(View bindable)
        {
            base.OnAttachedTo(bindable);
            eventInfo = bindable.GetType().GetRuntimeEvent(EventName);
            // If the view has no event with that name, GetRuntimeEvent returns null, and reading
            // EventHandlerType then throws NullReferenceException. OnEvent binds to the handler
            // type because its two object parameters accept any reference-type sender and args.
            eventHandler = GetType().GetTypeInfo().GetDeclaredMethod(nameof(OnEvent)).CreateDelegate(eventInfo.EventHandlerType, this);
            eventInfo.AddEventHandler(bindable, eventHandler);
        }

        protected override void OnDetachingFrom(View bindable)
        {
            eventInfo.RemoveEventHandler(bindable, eventHandler);
            base.OnDetachingFrom(bindable);
        }

        void OnEvent(object sender, object eventArgs)
        {
            if (Command != null && Command.CanExecute(eventArgs))
                Command.Execute(eventArgs);
        }
    }
}
