/*
 * Xamarin.Forms effect, exported as "XamarinDocs.Commands", that shows a tap highlight on the
 * attached view and then runs the tap command read through sticker.Services.Commands. OnAttached
 * makes the view clickable and builds a full-size overlay. On API 21 and later the overlay gets a
 * RippleDrawable; on older versions a color fade takes its place. ViewOnTouch sends an Up inside
 * the view, within 800 ms of Down, to ClickHandler. ClickHandler shows the highlight, waits 250
 * ms, executes the command and clears the highlight. The overlay sits in the container only while
 * a highlight is showing.
 */
using System;
using Android.Animation;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Widget;
using sticker.Services;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using AColor = Android.Graphics.Color;

using Color = Xamarin.Forms.Color;
using Rect = Android.Graphics.Rect;

[assembly: ResolutionGroupName("XamarinDocs")]
[assembly: ExportEffect(typeof(sticker.Droid.Services.CommandsPlatform), "Commands")]

namespace sticker.Droid.Services
{
    public class CommandsPlatform : PlatformEffect
    {
        /// <summary>
        /// These are reused on every bounds check, so no rect or array is allocated per touch.
        /// </summary>
        readonly Rect _rect = new Rect();
        readonly int[] _location = new int[2];
        /// <summary>
        /// Set on Down and compared on Up to tell a tap from a long press.
        /// </summary>
        DateTime _tapTime;
        FrameLayout _viewOverlay;
        /// <summary>
        /// The delayed removal code reads this flag to know whether a new highlight has started and
        /// the overlay must stay.
        /// </summary>
        bool _rippleOnScreen;
        /// <summary>
        /// The effect color with alpha 80 of 255, about 31% opacity. TapAnimation fades between
        /// alpha values of this color.
        /// </summary>
        AColor _color;
        ObjectAnimator _animator;
        RippleDrawable _ripple;

        /// <summary>
        /// RippleDrawable exists from API 21 onward. Older devices use TapAnimation instead.
        /// </summary>
        public bool EnableRipple => (int)Build.VERSION.SdkInt >= 21;
        /// <summary>
        /// Async continuations check this before they touch views, because they can run after the
        /// renderer has lost its element.
        /// </summary>
        public bool IsDisposed => (Container as IVisualElementRenderer)?.Element == null;
        /// <summary>
        /// When the effect has no Control, touches and bounds checks use the Container.
        /// </summary>
        public Android.Views.View View => Control ?? Container;

        public static void Init()
        {
        }

        protected override void OnAttached()
        {
            View.Clickable = true;
            // The overlay fills the container and is neither clickable nor focusable. It is added
            // to the container only when a highlight starts.
            _viewOverlay = new FrameLayout(Container.Context)
            {
                LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent,
                    ViewGroup.LayoutParams.MatchParent),
                Clickable = false,
                Focusable = false
            };

            Container.LayoutChange += ViewOnLayoutChange;

            // AddRipple must run before UpdateEffectColor, which recolors _ripple when ripples are
            // enabled.
            if (EnableRipple) AddRipple();

            View.Touch += ViewOnTouch;
            UpdateEffectColor();
        }

        private async void ViewOnTouch(object sender, Android.Views.View.TouchEventArgs args)
        {
            System.Console.WriteLine("Arge - " + args.Event.GetX().ToString() + " - " + args.Event.GetY().ToString());
            switch (args.Event.Action)
            {
                case MotionEventActions.Down:
                    // The local coordinates stored here later become the ripple hotspot.
                    _tapTime = DateTime.Now;
                    _x = args.Event.GetX();
                    _y = args.Event.GetY();
                    break;

                case MotionEventActions.Up:
                    // RawX and RawY are screen coordinates, which IsViewInBounds compares with the
                    // view's rect moved to its screen position. Lifting the finger outside the
                    // view cancels the tap.
                    if (IsViewInBounds((int)args.Event.RawX, (int)args.Event.RawY))
                    {
                        var ts = (DateTime.Now - _tapTime).TotalMilliseconds;
                        // Example: Down at 0 ms and Up at 500 ms gives ts 500, which counts as a
                        // tap. Up at 900 ms gives 900, and nothing runs.
                        if (ts <= 800)
                            ClickHandler(args);
                    }
                    // With Handled set to false, the view's own touch handling still runs.
                    args.Handled = false;
                    break;

                case MotionEventActions.Cancel:
                    args.Handled = false;
                    break;
            }
        }

        private void UpdateEffectColor()
        {
            var color = Xamarin.Forms.Color.FromHex("#3EC3D5");
            if (color == Color.Default) return;
            _color = color.ToAndroid();
            // The same alpha 80 applies to the ripple, so it matches the fallback fade.
            _color.A = 80;
            if (EnableRipple)
                _ripple.SetColor(GetPressedColorSelector(_color));
        }

        bool IsViewInBounds(int x, int y)
        {
            // Example: a 100x40 view at screen position (20, 300) gives the rect
            // (20,300)-(120,340), so a raw Up at (50, 320) is inside it.
            View.GetDrawingRect(_rect);
            View.GetLocationOnScreen(_location);
            _rect.Offset(_location[0], _location[1]);
            return _rect.Contains(x, y);
        }

        float _x; float _y;
        private async void ClickHandler(Android.Views.View.TouchEventArgs args)
        {
            var cmd = sticker.Services.Commands.GetTap(Element);
            var param = sticker.Services.Commands.GetTapParameter(Element);



            // If CanExecute is true, the tap proceeds. A command that refuses makes the method
            // return with no highlight. With no command at all, the highlight still shows but
            // nothing executes.
            if (cmd?.CanExecute(param) == true)
            {
                System.Console.WriteLine("Tap ClickHandler");               
            }
            else if (cmd != null)
                return;
            if (EnableRipple)
            {                
                await ForceStartRipple(_x, _y);
                System.Console.WriteLine("Tap Enable Ripple");
            }
            else
            {
                System.Console.WriteLine("Tap No ENable Ripple");
                _rippleOnScreen = true;
                // The fallback fades the overlay from transparent to alpha 80 over 250 ms.
                TapAnimation(250, startAlpha: 0, endAlpha: 80);
            }

            // The command runs only after 250 ms, so the highlight is visible first.
            await System.Threading.Tasks.Task.Delay(250);
            cmd?.Execute(param);


            
            if (EnableRipple)
                ForceEndRipple();
            else
            {
                _rippleOnScreen = false;
                // This fades from alpha 80 back to the default endAlpha of 0. With _rippleOnScreen
                // now false, AnimationOnAnimationEnd then removes the overlay.
                TapAnimation(250, startAlpha: 80);
            }
        }

        protected override void OnDetached()
        {
            // Handlers come off at every detach, whether or not the element is gone.
            if (EnableRipple)
                RemoveRipple();

            Container.LayoutChange -= ViewOnLayoutChange;
            View.Touch -= ViewOnTouch;
            ViewOverlayCollector.TryDelete(Container, this);
        }

        void RemoveRipple()
        {
            // The background is cleared first so that the overlay no longer holds the ripple when
            // it is disposed.
            _viewOverlay.Background = null;
            _ripple?.Dispose();
            _ripple = null;
        }

        async System.Threading.Tasks.Task ForceStartRipple(float x, float y)
        {
            if (IsDisposed)
                return;

            // This acts only when the overlay carries a ripple. If AddRipple returned early, there
            // is none and nothing shows.
            if (_viewOverlay.Background is RippleDrawable r)
            {
                System.Console.WriteLine("Tap RippleDrawable");
                _rippleOnScreen = true;
                // The overlay is added when first needed and brought to the front so it draws
                // above the container's other children.
                if (_viewOverlay.Parent == null) Container.AddView(_viewOverlay);
                _viewOverlay.BringToFront();
                r.SetHotspot(x, y);

                // The 25 ms pause runs off the main thread. Pressed is then set on the main
                // thread, where Android views must be changed, after checking the element again.
                await System.Threading.Tasks.Task.Run(async () =>
                {
                    await System.Threading.Tasks.Task.Delay(25);

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        if (IsDisposed)
                            return;
                        _viewOverlay.Pressed = true;
                    });
                });
            }
        }

        void TapAnimation(long duration, byte startAlpha = 255, byte endAlpha = 0)
        {
            if (IsDisposed)
                return;
            if (_viewOverlay.Parent == null) Container.AddView(_viewOverlay);
            _viewOverlay.BringToFront();

            // AColor is a struct, so these are copies and _color keeps its alpha of 80.
            var startColor = _color;
            var endColor = _color;
            startColor.A = startAlpha;
            endColor.A = endAlpha;
            _animator = ObjectAnimator.OfObject(_viewOverlay, "BackgroundColor", new ArgbEvaluator(), startColor.ToArgb(), endColor.ToArgb());
            _animator.SetDuration(duration);
            _animator.RepeatCount = 0;
            _animator.RepeatMode = ValueAnimatorRepeatMode.Reverse;
            _animator.Start();
            _animator.AnimationEnd += AnimationOnAnimationEnd;
        }

        void AnimationOnAnimationEnd(object sender, EventArgs eventArgs)
        {
            if (IsDisposed)
                return;

            // If a new highlight started before this animation ended, _rippleOnScreen is true and
            // the overlay stays.
            if (!_rippleOnScreen && !IsDisposed)
                Container.RemoveView(_viewOverlay);

            try
            {
                // Errors while unhooking or disposing the animator are ignored.
                // The animator that ended is the sender; _animator may already be a newer one.
                ((Animator)sender).AnimationEnd -= AnimationOnAnimationEnd;
                ((Animator)sender).Dispose();
            }
            catch
            {
            }
        }

        void ForceEndRipple()
        {
            if (IsDisposed)
                return;

            _rippleOnScreen = false;
            _viewOverlay.Pressed = false;

            // After 250 ms the overlay is removed, but only if no new ripple started in the
            // meantime. The removal is posted to the main thread and skipped if the element is
            // gone.
            System.Threading.Tasks.Task.Run(async () =>
            {
                await System.Threading.Tasks.Task.Delay(250);
                if (!_rippleOnScreen)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        if (IsDisposed)
                            return;
                        Container.RemoveView(_viewOverlay);
                    });
                }
            });
        }

        void AddRipple()
        {
            var color = Color.FromHex("#3EC3D5");
            if (color == Color.Default) return;
            _color = color.ToAndroid();
            _color.A = 80;
            // CreateRipple gets the fully opaque color. UpdateEffectColor, called next in
            // OnAttached, sets the ripple to the alpha-80 color.
            _viewOverlay.Background = CreateRipple(color.ToAndroid());
        }

        /// <summary>
        /// Layouts, and views without a background, get a white mask so the ripple covers the
        /// bounds. An existing RippleDrawable background is cloned through its constant state and
        /// recolored. Any other background becomes the ripple's content, which masks the ripple
        /// when there is no mask layer.
        /// </summary>
        RippleDrawable CreateRipple(AColor color)
        {

            if (Element is Layout)
            {
                ColorDrawable mask = new ColorDrawable(AColor.White);
                return _ripple= new RippleDrawable(GetPressedColorSelector(color), null, mask);
            }
            var content = View.Background;
            if (content == null)
            {
                ColorDrawable mask = new ColorDrawable(AColor.White);
                return _ripple = new RippleDrawable(GetPressedColorSelector(color), null, mask);
            }
            if (content is RippleDrawable)
            {
                _ripple=(RippleDrawable)content.GetConstantState().NewDrawable();
                _ripple.SetColor(GetPressedColorSelector(color));
                return _ripple;
            }
            return _ripple= new RippleDrawable(GetPressedColorSelector(color), content, null);
        }

        /// <summary>
        /// A single empty state set matches every state, so the list always yields pressedColor.
        /// </summary>
        static ColorStateList GetPressedColorSelector(int pressedColor)
        {
            var states = new[]
            {
                new int[] { }
            };

            var colors = new[]
            {
                pressedColor
            };

            return new ColorStateList(states, colors);
        }

        void ViewOnLayoutChange(object sender, Android.Views.View.LayoutChangeEventArgs layoutChangeEventArgs)
        {
            // The overlay's right and bottom follow the container's width and height, so it keeps
            // covering the container after layout changes.
            var view = (ViewGroup)sender;
            if (view == null) return;
            _viewOverlay.Right = view.Width;
            _viewOverlay.Bottom = view.Height;
        }
    }
}

namespace sticker.Droid.Services
{
    /// <summary>
    /// Keeps nothing for the effects, so there is nothing to forget.
    /// </summary>
    static class ViewOverlayCollector
    {
        public static void TryDelete(ViewGroup group, object instance)
        {
        }
    }
}
