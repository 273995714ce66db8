/*
 * Loads a list of frame sets from the server and turns each set into a group of image entries that
 * the page binds to. The constructor makes the page its own binding context, wires the selection
 * and cancel commands, and starts the load at once. Picking an item downloads that image, opens
 * the editing page on the stored navigation stack with its bytes, and closes this modal page.
 * Cancel only closes the page.
 */
using System;
using Newtonsoft.Json.Linq;
using sticker.Models;
using System.Linq;
using Xamarin.Forms;
using System.IO;
using Syncfusion.ListView.XForms;
using Plugin.Permissions.Abstractions;
using Plugin.Media;
using sticker.CommandHelpers;
using MvvmHelpers;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace sticker.Views
{
    public partial class FramesLibrary
    {
        public IAsyncCommand _GetFramesListFromServerCommand;
        public IAsyncCommand GetFramesListFromServerCommand
        {
            get { return _GetFramesListFromServerCommand; }
            set { _GetFramesListFromServerCommand = value; OnPropertyChanged(nameof(GetFramesListFromServerCommand)); }

        }
        private ObservableRangeCollection<ModelEmoji> _bEmojis = new ObservableRangeCollection<ModelEmoji>();

        public ObservableRangeCollection<ModelEmoji> bEmojis
        {
            get { return _bEmojis; }
            set { _bEmojis = value; OnPropertyChanged(nameof(bEmojis)); }
        }
        private ObservableRangeCollection<ModelEmojiGroup> _bEmojiGroup = new ObservableRangeCollection<ModelEmojiGroup>();

        public ObservableRangeCollection<ModelEmojiGroup> bEmojiGroup
        {
            get { return _bEmojiGroup; }
            set { _bEmojiGroup = value; OnPropertyChanged(nameof(bEmojiGroup)); }
        }
        private Command<ItemSelectionChangedEventArgs> emojiItem;

        public Command<ItemSelectionChangedEventArgs> EmojiItem
        {
            get { return emojiItem; }
            set { emojiItem = value; }
        }
        public Command _CancelCommand;
        public Command CancelCommand
        {
            get { return _CancelCommand; }
            set { _CancelCommand = value; OnPropertyChanged(nameof(CancelCommand)); }
        }
        /// <summary>
        /// Navigation handed in by the caller, null when none is given. The editor is pushed on
        /// this stack, while the page's own Navigation pops the modal.
        /// </summary>
        public INavigation bNavigation;
        public FramesLibrary(INavigation _navigation = null)
        {
            InitializeComponent();
            BindingContext = this;
            bNavigation = _navigation;
            EmojiItem = new Command<ItemSelectionChangedEventArgs>(EmojiItemClicked);
            CancelCommand = new Command(CancelandGoBack);
            GetFramesListFromServerCommand = new AsyncCommand(GetFramesListFromServer);
            // The command is not awaited, so the constructor returns before the list is filled.
            // Groups show up as they are added to the bound collection.
            GetFramesListFromServerCommand.Execute(true);
        }
        private void EmojiItemClicked(ItemSelectionChangedEventArgs obj)
        {
            // Only the first newly selected item is used.
            ModelEmoji modelEmoji = obj.AddedItems[0] as ModelEmoji;
            addFrameToEditSticker(modelEmoji);
        }
        private void addFrameToEditSticker(ModelEmoji obj)
        {
            // The current time is appended as a query value so every request URL differs. A null
            // result leaves the page as it is.
            var bImage = App.serverConnection.getImageFromServer(obj.image_url + "?t=" + DateTime.Now.ToString());
           if(bImage != null)
            {
                Stream _stream = new MemoryStream(bImage);
                // The editor receives a stream over the downloaded bytes and is pushed before this
                // modal page is popped.
                bNavigation.PushAsync(new EditSticker(_stream , null , null , null , true));
                Navigation.PopModalAsync();
            }
           
        }
        private  void CancelandGoBack()
        {
            Navigation.PopModalAsync();
        }

        public async Task GetFramesListFromServer()
        {
            // Awaiting the delay hands control back to the caller right away, so the download runs
            // after the constructor has finished.
            await Task.Delay(1);
            var frameMaster = new ObservableCollection<ModelFrameList>();
            // The same time-stamped query is added to the frame list request. An empty reply
            // leaves frameMaster empty, so no groups are added.
            var sJsonString = await App.serverConnection.getDataFromServer(App.gFrameMasterUrl + "?t=" + DateTime.Now.ToString());
            if (sJsonString != "")
            {
                var json = JObject.Parse(sJsonString);

                // The reply must hold a "FrameMaster" array. Each element becomes one
                // ModelFrameList.
                var frameList = json["FrameMaster"].Children().ToList();
                foreach (JToken frameToken in frameList)
                {
                    var frameModel = frameToken.ToObject<ModelFrameList>();
                    frameMaster.Add(frameModel);
                }

            }
            foreach (var item in frameMaster)
            {
                var emojis = new ObservableRangeCollection<ModelEmoji>();
                // FrameCount arrives as text and is parsed here. Frames in a set are numbered from
                // 1 to this count.
                var countFiles = int.Parse(item.FrameCount);
                for (int i = 1; i <= countFiles; i++)
                {
                    ModelEmoji emoji = new ModelEmoji();
                    // The URL is the base, then name, version, number and file type. Frame 3 of a
                    // "png" set ends in "/3.png".
                    emoji.image_url = App.gFrameImageUrl + item.FrameName + "/" + item.ImageVersion + "/" + i + "." + item.FileType;
                    emoji.orientation = item.Orientation;
                    // Any file type other than exactly "svg" is marked as PNG.
                    if (item.FileType == "svg")
                    {
                        emoji.isSVG = true;
                        emoji.isPNG = false;
                    }
                    else
                    {
                        emoji.isPNG = true;
                        emoji.isSVG = false;
                    }

                    emojis.Add(emoji);
                }

                // One row of 100 for every three frames, a partial row counted whole: 7 frames give
                // 300, and 1 or 2 frames give 100.
                var groupHeight = ((countFiles + 2) / 3) * 100;
                // Each group is added on its own to the bound collection, so the list grows one
                // set at a time.
                bEmojiGroup.Add(new ModelEmojiGroup { groupname = item.FrameName, listHeight= groupHeight, emojis=emojis });
            }

        }
    }

}
