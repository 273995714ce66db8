/*
 * Lets the user search for images through the app's server connection and add a chosen one to an
 * EditSticker canvas. The page is its own binding context, so its notifying properties feed the
 * XAML. SearchImageCommand runs SearchImagesFromWeb, which turns the JSON "items" array into
 * ModelSearchImages and replaces the bound list. Picking an entry downloads that image, resizes it
 * and appends it to the editor's canvas, then closes this modal page. bIsBusy is set while each of
 * these network steps runs.
 */
using MvvmHelpers;
using Newtonsoft.Json.Linq;
using sticker.CommandHelpers;
using sticker.Helpers;
using sticker.Models;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sticker.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchImagesPage : ContentPage
    {
        /// <summary>
        /// Results shown in listView; each search swaps in its whole result set through
        /// ReplaceRange.
        /// </summary>
        private ObservableRangeCollection<ModelSearchImages> _bSearchImages = new ObservableRangeCollection<ModelSearchImages>();
        public ObservableRangeCollection<ModelSearchImages> bSearchImages
        {
            get => _bSearchImages;
            set
            {
                _bSearchImages = value;
                OnPropertyChanged(nameof(bSearchImages));
            }
        }

        public IAsyncCommand _SearchImageCommand;
        public IAsyncCommand SearchImageCommand
        {
            get => _SearchImageCommand;
            set
            {
                _SearchImageCommand = value;
                OnPropertyChanged(nameof(SearchImageCommand));
            }
        }
        public Command _CancelCommand;
        public Command CancelCommand
        {
            get => _CancelCommand;
            set
            {
                _CancelCommand = value;
                OnPropertyChanged(nameof(CancelCommand));
            }
        }

        private bool _bIsBusy = false;
        public bool bIsBusy
        {
            get => _bIsBusy;
            set
            {
                _bIsBusy = value;
                OnPropertyChanged(nameof(bIsBusy));
            }
        }

        private string _bSearchText = string.Empty;
        public string bSearchText
        {
            get => _bSearchText;
            set
            {
                _bSearchText = value;
                OnPropertyChanged(nameof(bSearchText));
            }
        }

        /// <summary>
        /// Editor that receives the picked image: its canvas items, clicked index and add-items
        /// popup are all changed on selection.
        /// </summary>
        EditSticker bEditSticker;

        public SearchImagesPage(EditSticker _editSticker = null)
        {
            InitializeComponent();
            // Binding to the page itself lets the XAML reach bSearchText, bIsBusy, bSearchImages
            // and both commands.
            BindingContext = this;
            bEditSticker = _editSticker;

            SearchImageCommand = new AsyncCommand(SearchImagesFromWeb);

            CancelCommand = new Command(CancelandGoBack);

            listView.SelectionChanged += ListView_SelectionChanged;

            SearchEntry.Focus();
            // Selects the entry's whole existing text, so typing replaces it.
            SearchEntry.SelectionLength = SearchEntry.Text.Length;
        }

        private async void ListView_SelectionChanged(object sender, Syncfusion.ListView.XForms.ItemSelectionChangedEventArgs e)
        {
            await Task.Delay(1);
            bIsBusy = true;

            var value = listView.SelectedItem as ModelSearchImages;
            var bImageBytes = App.serverConnection.getImageFromServer(value.link);
            if (bImageBytes != null)
            {
                // Bounds the image by a square of 80% of the window width; for a width of 401 that
                // is 320.8, cast down to 320 by 320.
                var bWebBitmap = ImageFunctions.getReSizedBitmap(
                    (int)(App.gWindowWidth * 0.80),
                    (int)(App.gWindowWidth * 0.80),
                    bImageBytes
                );

                if (bWebBitmap != null)
                {
                    // Builds the canvas item from the bitmap and the editor's canvas height.
                    var item = ImageFunctions.getBitmapCanvasItem(bWebBitmap, bEditSticker.v.bCanvasHeight);
                    bEditSticker.CanvasItems.Add(item);
                    // The new item is last, so with 3 items it becomes the clicked index 2 before
                    // the redraw.
                    bEditSticker.mClickedCanvasItemIndex = bEditSticker.CanvasItems.Count - 1;
                    bEditSticker.ReDrawAllCanvasItems();
                    bEditSticker.CloseAddItemsPopUp();
                    await Navigation.PopModalAsync();
                }
                else
                {
                    await DisplayAlert("Alert", "Unable to add this image. Please try another image", "OK");
                }
            }

            // Clearing the selection lets the same result be picked again.
            listView.SelectedItems.Clear();
            bIsBusy = false;
        }

        public async Task SearchImagesFromWeb()
        {
            await Task.Delay(1);
            // Empty text makes no request; the user is alerted and the entry refocused.
            if (bSearchText.Length == 0)
            {
                await DisplayAlert("Alert", "Enter the search text", "OK");
                SearchEntry.Focus();
                return;
            }

            bIsBusy = true;
            List<JToken> mJTLists = new List<JToken>();
            ObservableCollection<ModelSearchImages> mSearchLists = new ObservableCollection<ModelSearchImages>();

            // The term is escaped as a query value, so spaces, & and # stay part of it.
            var strJson = await App.serverConnection.getSearchImages(App.gSearchImageUrl + Uri.EscapeDataString(bSearchText));
            // An empty or unreadable reply is treated as failure; a reply with no "items" key has
            // no results.
            try
            {
                // When "items" is absent, the null-conditional falls back to the empty list, so
                // the loop adds nothing.
                mJTLists = JObject.Parse(strJson)["items"]?.Children().ToList() ?? mJTLists;
            }
            catch (Newtonsoft.Json.JsonReaderException)
            {
                strJson = "";
            }
            // An empty string marks failure, whether from a parse error or an empty reply from the
            // server.
            if (strJson != "")
            {
                foreach (var item in mJTLists)
                {
                    var result = item.ToObject<ModelSearchImages>();
                    // Prefixes the source for display, so "example.com" becomes
                    // "Source:example.com".
                    result.displayLink = "Source:" + result.displayLink;
                    mSearchLists.Add(result);
                }

                // Old results are dropped, not appended to.
                bSearchImages.ReplaceRange(mSearchLists);
            }
            else
            {
                await DisplayAlert("Alert", "Unable to get the images. Please check the internet or Restart the App", "OK");
            }
            bIsBusy = false;
            mSearchLists = null;
        }

        void CancelandGoBack()
        {
            // Closes the modal page without changing the editor.
            Navigation.PopModalAsync();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Dropping and then requesting focus puts the cursor back in the search entry each
            // time the page appears.
            SearchEntry.Unfocus();
            SearchEntry.Focus();
        }
    }
}
