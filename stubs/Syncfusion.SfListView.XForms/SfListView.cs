// Stand-in for Syncfusion.SfListView.XForms, which the package registry does not serve. SfListView
// shows each item of ItemsSource through ItemTemplate (a DataTemplateSelector too; a ViewCell
// template gives its View) in a stack, or in a grid of SpanCount columns with a GridLayout, and is
// built again when the source or its collection changes. Tapping an item selects it unless
// SelectionMode is None: SelectedItem is set, the item is added to SelectedItems and
// SelectionChanged is raised with it in AddedItems.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Syncfusion.Licensing;
using Xamarin.Forms;

namespace Syncfusion.ListView.XForms
{
    public enum SelectionMode { None, Single, Multiple }
    public enum AutoFitMode { None, Height }
    public enum Orientation { Vertical, Horizontal }

    public class GridLayout : BindableObject
    {
        public int SpanCount { get; set; } = 1;
    }

    public class ItemSelectionChangedEventArgs : EventArgs
    {
        public IList<object> AddedItems { get; } = new List<object>();
    }

    public class ListViewLoadedEventArgs : EventArgs
    {
    }

    public class SfListView : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(SfListView), null,
                propertyChanged: (b, o, n) => ((SfListView)b).OnItemsSourceChanged(o as INotifyCollectionChanged, n as INotifyCollectionChanged));

        DataTemplate itemTemplate;

        public SfListView()
        {
            SyncfusionLicenseProvider.ValidateLicense();
        }

        public event EventHandler<ItemSelectionChangedEventArgs> SelectionChanged;

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public DataTemplate ItemTemplate { get { return itemTemplate; } set { itemTemplate = value; RefreshListViewItem(-1, -1, false); } }
        /// <summary>
        /// GroupHeaderTemplate, IsScrollBarVisible, IsStickyGroupHeader and
        /// SelectionBackgroundColor are only stored; nothing reads them, so items are neither
        /// grouped nor highlighted when selected.
        /// </summary>
        public DataTemplate GroupHeaderTemplate { get; set; }
        public GridLayout LayoutManager { get; set; }
        public SelectionMode SelectionMode { get; set; } = SelectionMode.Single;
        public Orientation Orientation { get; set; }
        public AutoFitMode AutoFitMode { get; set; }
        public double ItemSize { get; set; }
        public bool IsScrollBarVisible { get; set; }
        public bool IsStickyGroupHeader { get; set; }
        public Color SelectionBackgroundColor { get; set; }
        public object SelectedItem { get; set; }
        public ObservableCollection<object> SelectedItems { get; } = new ObservableCollection<object>();

        void OnItemsSourceChanged(INotifyCollectionChanged oldSource, INotifyCollectionChanged newSource)
        {
            if (oldSource != null)
                oldSource.CollectionChanged -= OnCollectionChanged;
            if (newSource != null)
                newSource.CollectionChanged += OnCollectionChanged;
            RefreshListViewItem(-1, -1, false);
        }

        void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            RefreshListViewItem(-1, -1, false);
        }

        /// <summary>
        /// Builds the item views again; this stand-in always builds them all.
        /// </summary>
        public void RefreshListViewItem(int topIndex, int bottomIndex, bool canReload)
        {
            var span = LayoutManager?.SpanCount ?? 1;
            var grid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
            for (int i = 0; i < span; i++)
                grid.ColumnDefinitions.Add(new ColumnDefinition());
            var index = 0;
            if (ItemsSource != null && itemTemplate != null)
            {
                foreach (var item in ItemsSource)
                {
                    var view = CreateItemView(item);
                    if (Orientation == Orientation.Horizontal)
                        grid.Children.Add(view, index, 0);
                    else
                        grid.Children.Add(view, index % span, index / span);
                    index++;
                }
            }
            // The grid becomes the content directly, with no scrolling, unlike SfListView, which
            // scrolls its items.
            Content = grid;
        }

        View CreateItemView(object item)
        {
            var template = itemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, this) : itemTemplate;
            var content = template.CreateContent();
            var view = content as View ?? ((ViewCell)content).View;
            view.BindingContext = item;
            if (AutoFitMode != AutoFitMode.Height && ItemSize > 0)
            {
                if (Orientation == Orientation.Horizontal)
                    view.WidthRequest = ItemSize;
                else
                    view.HeightRequest = ItemSize;
            }
            var tap = new TapGestureRecognizer();
            tap.Tapped += (s, e) => Select(item);
            view.GestureRecognizers.Add(tap);
            return view;
        }

        void Select(object item)
        {
            if (SelectionMode == SelectionMode.None)
                return;
            // Items cleared here are not reported, since these event args have no RemovedItems as
            // SfListView's do; only the tapped item appears, in AddedItems.
            if (SelectionMode == SelectionMode.Single)
                SelectedItems.Clear();
            SelectedItems.Add(item);
            SelectedItem = item;
            var args = new ItemSelectionChangedEventArgs();
            args.AddedItems.Add(item);
            SelectionChanged?.Invoke(this, args);
        }
    }
}

namespace Syncfusion.SfListView.XForms.PlatformConfiguration.iOSSpecific
{
    /// <summary>
    /// Present only because the app imports the namespace Syncfusion.SfListView.XForms.
    /// </summary>
    public static class ListViewHelper
    {
    }
}
