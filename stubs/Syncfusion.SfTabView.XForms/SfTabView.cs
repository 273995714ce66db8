// Stand-in for Syncfusion.SfTabView.XForms, which the package registry does not serve. SfTabView
// shows a row of header buttons, one per tab item with its title, above the tab items' contents;
// the first item is selected at the start, and tapping a header shows that item's content alone.
using System.Collections.ObjectModel;
using Syncfusion.Licensing;
using Xamarin.Forms;

namespace Syncfusion.XForms.TabView
{
    public enum SelectionIndicatorPosition { Top, Bottom, Fill }

    public class SelectionIndicatorSettings : BindableObject
    {
        public Color Color { get; set; }
        public SelectionIndicatorPosition Position { get; set; }
        public double StrokeThickness { get; set; }
    }

    public class SfTabItem : BindableObject
    {
        public string Title { get; set; }
        public Color TitleFontColor { get; set; }
        public View Content { get; set; }
    }

    [ContentProperty(nameof(Items))]
    public class SfTabView : ContentView
    {
        readonly StackLayout headers = new StackLayout { Orientation = StackOrientation.Horizontal };
        readonly Grid body = new Grid();

        public SfTabView()
        {
            SyncfusionLicenseProvider.ValidateLicense();
            Items.CollectionChanged += (s, e) => Build();
            Content = new StackLayout { Children = { headers, body } };
        }

        public ObservableCollection<SfTabItem> Items { get; } = new ObservableCollection<SfTabItem>();
        /// <summary>
        /// SelectedIndex cannot be set from outside here, unlike SfTabView, where setting it
        /// selects a tab; only tapping a header or rebuilding changes it.
        /// </summary>
        public int SelectedIndex { get; private set; }
        /// <summary>
        /// VisibleHeaderCount and SelectionIndicatorSettings are only stored: every header shares
        /// the one row, and no selection indicator is drawn.
        /// </summary>
        public double VisibleHeaderCount { get; set; }
        public Color TabHeaderBackgroundColor { get { return headers.BackgroundColor; } set { headers.BackgroundColor = value; } }
        public SelectionIndicatorSettings SelectionIndicatorSettings { get; set; }

        void Build()
        {
            headers.Children.Clear();
            body.Children.Clear();
            foreach (var item in Items)
            {
                var index = headers.Children.Count;
                headers.Children.Add(new Button
                {
                    Text = item.Title,
                    TextColor = item.TitleFontColor,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Command = new Command(() => Select(index))
                });
                if (item.Content != null)
                    body.Children.Add(item.Content);
            }
            Select(SelectedIndex < Items.Count ? SelectedIndex : 0);
        }

        void Select(int index)
        {
            SelectedIndex = index;
            for (int i = 0; i < Items.Count; i++)
            {
                if (Items[i].Content != null)
                    Items[i].Content.IsVisible = i == index;
            }
        }
    }
}
