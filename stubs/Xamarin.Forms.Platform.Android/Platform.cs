// Stand-in for the platform of Xamarin.Forms.Platform.Android: it shows the application's page on
// the phone's screen, headless. It keeps the modal stack (and, as Android, refuses PushAsync
// outside a NavigationPage), sends Appearing and Disappearing as the page shown changes, enables
// and lays out what is shown, builds the rows of lists, creates the exported renderers for the
// views they target (which host the views' effects), collects alerts and action sheets for the
// person to answer, and handles the back button.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Android.Content;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    public class Platform : INavigation
    {
        const string GlobalNavigation = "PushAsync is not supported globally on Android, please use a NavigationPage.";

        readonly Context context;
        readonly Application application;
        readonly List<Page> modals = new List<Page>();
        readonly HashSet<NavigationPage> navigationPages = new HashSet<NavigationPage>();
        readonly ConditionalWeakTable<VisualElement, IVisualElementRenderer> renderers = new ConditionalWeakTable<VisualElement, IVisualElementRenderer>();
        readonly ConditionalWeakTable<VisualElement, object> enabled = new ConditionalWeakTable<VisualElement, object>();
        readonly ConditionalWeakTable<ItemsView, List<object>> rows = new ConditionalWeakTable<ItemsView, List<object>>();
        Page shown;
        VisualElement focused;

        internal Platform(Context context, Application application)
        {
            this.context = context;
            this.application = application;
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, alert) => Alerts.Add(alert));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (page, sheet) => ActionSheets.Add(sheet));
            application.NavigationProxy.Inner = this;
            application.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == nameof(Application.MainPage))
                    Refresh();
            };
            application.SendStart();
            Refresh();
        }

        public List<AlertArguments> Alerts { get; } = new List<AlertArguments>();
        public List<ActionSheetArguments> ActionSheets { get; } = new List<ActionSheetArguments>();

        /// <summary>
        /// The page on the screen: the top modal page or the main page, with its whole content.
        /// </summary>
        public Page TopPage => modals.LastOrDefault() ?? application.MainPage;

        /// <summary>
        /// The innermost page shown: a NavigationPage's current page, for one.
        /// </summary>
        public Page CurrentPage
        {
            get
            {
                var page = TopPage;
                while (page is IPageContainer<Page> container && container.CurrentPage != null)
                    page = container.CurrentPage;
                return page;
            }
        }

        public IReadOnlyList<Page> ModalStack => modals;
        public IReadOnlyList<Page> NavigationStack => new List<Page>();

        public IVisualElementRenderer GetRenderer(VisualElement element) => renderers.TryGetValue(element, out var renderer) ? renderer : null;

        /// <summary>
        /// Brings the screen up to date: Appearing and Disappearing when the page shown changed,
        /// then the page enabled, its rows built and its renderers made, and laid out.
        /// </summary>
        public void Refresh()
        {
            var current = CurrentPage;
            if (current != shown)
            {
                shown?.SendDisappearing();
                shown = current;
                current?.SendAppearing();
            }
            var page = TopPage;
            if (page == null)
                return;
            Enable(page);
            var size = Device.Info.ScaledScreenSize;
            page.Layout(new Rectangle(0, 0, size.Width, size.Height));
            Place(page, Point.Zero);
        }

        /// <summary>
        /// The rows a list shows: a ListView's cells, or the views of a CollectionView's items.
        /// </summary>
        public IEnumerable<Element> Rows(Element list)
        {
            if (list is ListView listView)
                return ((ITemplatedItemsView<Cell>)listView).TemplatedItems.Cast<Element>();
            if (list is ItemsView items)
                return items.LogicalChildren;
            return Enumerable.Empty<Element>();
        }

        void Enable(Element element)
        {
            if (element is NavigationPage navigation && navigationPages.Add(navigation))
            {
                navigation.Pushed += (s, e) => Refresh();
                navigation.Popped += (s, e) => Refresh();
                navigation.PoppedToRoot += (s, e) => Refresh();
            }
            if (element is ItemsView items)
                BuildRows(items);
            if (element is VisualElement visual)
            {
                visual.IsPlatformEnabled = true;
                if (!enabled.TryGetValue(visual, out _))
                {
                    enabled.Add(visual, null);
                    ((IVisualElementController)visual).FocusChangeRequested += (s, e) => e.Result = SetFocus(visual, e.Focus);
                    var type = Registrar.Registered.GetHandlerTypeForObject(visual);
                    var renderer = type != null && typeof(IVisualElementRenderer).IsAssignableFrom(type)
                        ? (IVisualElementRenderer)Activator.CreateInstance(type, context)
                        : visual.Effects.Count > 0 ? new VisualElementRenderer<VisualElement>(context) : null;
                    if (renderer != null)
                    {
                        renderers.Add(visual, renderer);
                        renderer.SetElement(visual);
                    }
                }
            }
            if (element is Page page && NavigationPage.GetTitleView(page) is View title)
                Enable(title);
            foreach (var child in Rows(element).Concat(element.LogicalChildren).ToList())
                Enable(child);
        }

        /// <summary>
        /// One view has the focus at a time: focusing a view takes it from the one that had it.
        /// </summary>
        bool SetFocus(VisualElement visual, bool focus)
        {
            if (focus && focused != null && focused != visual)
                SetFocus(focused, false);
            focused = focus ? visual : focused == visual ? null : focused;
            ((IElementController)visual).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, focus);
            return true;
        }

        /// <summary>
        /// A CollectionView's item views, made anew when its items change.
        /// </summary>
        void BuildRows(ItemsView items)
        {
            var source = items.ItemsSource?.Cast<object>().ToList() ?? new List<object>();
            if (rows.TryGetValue(items, out var built) && built.SequenceEqual(source))
                return;
            rows.Remove(items);
            rows.Add(items, source);
            foreach (var old in items.LogicalChildren.ToList())
                items.RemoveLogicalChild(old);
            if (items.ItemTemplate == null)
                return;
            foreach (var item in source)
            {
                var template = items.ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, items) : items.ItemTemplate;
                var view = (View)template.CreateContent();
                view.BindingContext = item;
                items.AddLogicalChild(view);
            }
        }

        /// <summary>
        /// Puts each renderer where its element lies on the screen, in pixels.
        /// </summary>
        void Place(Element element, Point origin)
        {
            if (element is VisualElement visual)
            {
                origin = origin.Offset(visual.X, visual.Y);
                if (renderers.TryGetValue(visual, out var renderer))
                {
                    var scale = Device.Info.ScalingFactor;
                    renderer.ViewGroup.Layout((int)(origin.X * scale), (int)(origin.Y * scale), (int)((origin.X + visual.Width) * scale), (int)((origin.Y + visual.Height) * scale));
                }
            }
            foreach (var child in element.LogicalChildren)
                Place(child, origin);
        }

        /// <summary>
        /// The back button: the shown page handles it first; else a modal page closes.
        /// </summary>
        public bool SendBackButtonPressed()
        {
            if (modals.Count == 0)
                return application.MainPage?.SendBackButtonPressed() ?? false;
            if (!modals.Last().SendBackButtonPressed())
                application.NavigationProxy.PopModalAsync();
            return true;
        }

        public Task PushModalAsync(Page modal) => PushModalAsync(modal, true);

        public Task PushModalAsync(Page modal, bool animated)
        {
            modals.Add(modal);
            Refresh();
            return Task.CompletedTask;
        }

        public Task<Page> PopModalAsync() => PopModalAsync(true);

        public Task<Page> PopModalAsync(bool animated)
        {
            var modal = modals.Last();
            modals.Remove(modal);
            Refresh();
            return Task.FromResult(modal);
        }

        public void InsertPageBefore(Page page, Page before) => throw new InvalidOperationException(GlobalNavigation);
        public Task<Page> PopAsync() => throw new InvalidOperationException(GlobalNavigation);
        public Task<Page> PopAsync(bool animated) => throw new InvalidOperationException(GlobalNavigation);
        public Task PopToRootAsync() => throw new InvalidOperationException(GlobalNavigation);
        public Task PopToRootAsync(bool animated) => throw new InvalidOperationException(GlobalNavigation);
        public Task PushAsync(Page page) => throw new InvalidOperationException(GlobalNavigation);
        public Task PushAsync(Page page, bool animated) => throw new InvalidOperationException(GlobalNavigation);
        public void RemovePage(Page page) => throw new InvalidOperationException(GlobalNavigation);
    }
}
