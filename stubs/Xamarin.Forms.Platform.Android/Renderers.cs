// Stand-in for the renderer and effect bases of Xamarin.Forms.Platform.Android, which exists only
// with Xamarin.Android. No screen exists here: a renderer is a view group that is handed its
// element (OnElementChanged, then OnElementPropertyChanged on each change) and hosts the element's
// platform effects; it is placed where its element is laid out.
using System;
using System.ComponentModel;
using Android.Content;
using Android.Views;

namespace Xamarin.Forms.Platform.Android
{
    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }
        public TElement NewElement { get; }
    }

    public interface IVisualElementRenderer
    {
        VisualElement Element { get; }
        ViewGroup ViewGroup { get; }
        void SetElement(VisualElement element);
    }

    public static class ColorExtensions
    {
        public static global::Android.Graphics.Color ToAndroid(this Color color)
        {
            return new global::Android.Graphics.Color((int)(color.A * 255) << 24 | (int)(color.R * 255) << 16 | (int)(color.G * 255) << 8 | (int)(color.B * 255));
        }
    }

    public abstract class PlatformEffect : PlatformEffect<ViewGroup, global::Android.Views.View>
    {
        internal void SetViews(ViewGroup container, global::Android.Views.View control)
        {
            // Core keeps these setters for the platform alone.
            var type = typeof(PlatformEffect<ViewGroup, global::Android.Views.View>);
            type.GetProperty(nameof(Container)).SetValue(this, container);
            type.GetProperty(nameof(Control)).SetValue(this, control);
        }
    }

    public class VisualElementRenderer<TElement> : ViewGroup, IVisualElementRenderer, IEffectControlProvider where TElement : VisualElement
    {
        public VisualElementRenderer(Context context) : base(context)
        {
        }

        public TElement Element { get; private set; }
        VisualElement IVisualElementRenderer.Element => Element;
        ViewGroup IVisualElementRenderer.ViewGroup => this;
        internal virtual global::Android.Views.View NativeControl => null;

        public void SetElement(VisualElement element)
        {
            var oldElement = Element;
            if (oldElement != null)
                oldElement.PropertyChanged -= OnElementPropertyChanged;
            Element = (TElement)element;
            OnElementChanged(new ElementChangedEventArgs<TElement>(oldElement, Element));
            Element.PropertyChanged += OnElementPropertyChanged;
            Element.EffectControlProvider = this;
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e)
        {
        }

        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        void IEffectControlProvider.RegisterEffect(Effect effect)
        {
            (effect as PlatformEffect)?.SetViews(this, NativeControl);
        }
    }

    public class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView> where TView : View where TNativeView : global::Android.Views.View
    {
        public ViewRenderer(Context context) : base(context)
        {
        }

        public TNativeView Control { get; private set; }
        internal override global::Android.Views.View NativeControl => Control;

        protected void SetNativeControl(TNativeView control)
        {
            Control = control;
            AddView(control);
        }
    }

    public class ViewRenderer : ViewRenderer<View, global::Android.Views.View>
    {
        public ViewRenderer(Context context) : base(context)
        {
        }
    }

    /// <summary>
    /// The legacy button renderer: a native button for each Button.
    /// </summary>
    public class ButtonRenderer : ViewRenderer<Button, global::Android.Widget.Button>
    {
        public ButtonRenderer(Context context) : base(context)
        {
        }

        /// <summary>
        /// Unlike the Xamarin.Forms button renderer, which shows the button's text and passes
        /// native clicks on to the Button, this stub only creates an empty native button the first
        /// time an element arrives: it sets no text and sends no clicks.
        /// </summary>
        protected override void OnElementChanged(ElementChangedEventArgs<Button> e)
        {
            base.OnElementChanged(e);
            if (Control == null)
                SetNativeControl(new global::Android.Widget.Button(Context));
        }
    }
}

namespace Xamarin.Forms.Platform.Android.AppCompat
{
    /// <summary>
    /// In Xamarin.Forms this renderer hosts an AppCompatButton. Here it is the legacy renderer
    /// above under another name, so it gives the same plain native button.
    /// </summary>
    public class ButtonRenderer : Xamarin.Forms.Platform.Android.ButtonRenderer
    {
        public ButtonRenderer(Context context) : base(context)
        {
        }
    }
}
