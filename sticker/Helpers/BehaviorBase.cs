using System;
using Xamarin.Forms;

namespace sticker.Helpers
{
    /// <summary>
    /// BehaviorBase - keeps track of the associated object and passes its binding context on to the behavior.
    /// </summary>
    public class BehaviorBase<T> : Behavior<T>
        where T : BindableObject
    {
        #region OVERRIDDEN METHODS
        /// <summary>
        /// A call Controls when the behavior is attached to a view.
        /// </summary>
        /// <param name="bindable">Bindable.</param>
        protected override void OnAttachedTo(T bindable)
        {
            base.OnAttachedTo(bindable);

            // Stored so later binding-context changes can be copied across.
            AssociatedObject = bindable;

            // A null context is skipped, leaving the behaviour's own context as it was until one
            // is set.
            if (bindable.BindingContext != null)
            {
                BindingContext = bindable.BindingContext;
            }

            // The bindable keeps this behaviour referenced until OnDetachingFrom removes the
            // handler.
            bindable.BindingContextChanged += OnBindingContextChanged;
        }

        /// <summary>
        /// Raises the detaching from event.
        /// </summary>
        /// <param name="bindable">Bindable.</param>
        protected override void OnDetachingFrom(T bindable)
        {
            base.OnDetachingFrom(bindable);
            // Unsubscribe before clearing AssociatedObject, since the handler reads
            // AssociatedObject.BindingContext.
            bindable.BindingContextChanged -= OnBindingContextChanged;
            AssociatedObject = null;
        }

        void OnBindingContextChanged(object sender, EventArgs e)
        {
            OnBindingContextChanged();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            BindingContext = AssociatedObject.BindingContext;
        }
        #endregion

        #region PROPERTIES
        public T AssociatedObject { get; private set; }
        #endregion
    }
}
