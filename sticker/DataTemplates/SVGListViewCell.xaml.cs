/*
 * Code-behind for a list cell that holds an inner Syncfusion list view and a bindable slot for the
 * binding context of its containing list.
 */
using System;
using System.Threading.Tasks;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sticker.DataTemplates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SVGListViewCell : ViewCell
    {
        public SVGListViewCell()
        {
            InitializeComponent();
        }
        void ListView_Loaded(object sender, ListViewLoadedEventArgs e)
        {
            // When the inner list view raises Loaded, this waits one second on the main thread and
            // then asks the list view to refresh its items.
            Device.BeginInvokeOnMainThread(async () =>
            {
                await Task.Delay(1000);
                listView.RefreshListViewItem(-1, -1, false);
            });

        }
        /// <summary>
        /// Filled in by DataTemplateSelector with the container's binding context; it is null until
        /// then.
        /// </summary>
        public static BindableProperty ParentBindingContextProperty = BindableProperty.Create(
          propertyName: "ParentBindingContext",
          returnType: typeof(object),
          declaringType: typeof(SVGListViewCell),
          defaultValue: default(object));
        public object ParentBindingContext
        {
            get
            {
                return GetValue(ParentBindingContextProperty);
            }

            set
            {
                SetValue(ParentBindingContextProperty, value);
            }
        }
    }
}
