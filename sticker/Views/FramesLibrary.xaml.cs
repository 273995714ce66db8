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
        public IAsyncCommand _GetStickersListFromServerCommand;
        public IAsyncCommand GetStickersListFromServerCommand
        {
            get { return _GetStickersListFromServerCommand; }
            set { _GetStickersListFromServerCommand = value; OnPropertyChanged(nameof(GetStickersListFromServerCommand)); }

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
        public INavigation bNavigation;
        public FramesLibrary(INavigation _navigation = null)
        {
            InitializeComponent();
            BindingContext = this;
            bNavigation = _navigation;
            EmojiItem = new Command<ItemSelectionChangedEventArgs>(EmojiItemClicked);
            CancelCommand = new Command(CancelandGoBack);
            GetStickersListFromServerCommand = new AsyncCommand(GetFramesListFromServer);
            // The frame list starts loading as soon as the page is built, and groups appear as
            // they are added.
            GetStickersListFromServerCommand.Execute(true);
        }
        private void EmojiItemClicked(ItemSelectionChangedEventArgs obj)
        {
            // Only the first newly added item is used. The list allows multiple selection, so
            // later picks add further items.
            ModelEmoji modelEmojih = obj.AddedItems[0] as ModelEmoji;
            addFrameToEditSticker(modelEmojih);
        }
        private void addFrameToEditSticker(ModelEmoji obj)
        {
            // The "?t=" query carries the current time so each request has a distinct URL. Nothing
            // is pushed when the download returns null.
            var _httpResult = App.serverConnection.getImageFromServer(obj.image_url + "?t=" + DateTime.Now.ToString());
           if(_httpResult != null)
            {
                Stream s1 = new MemoryStream(_httpResult);
                // The editor goes onto the navigation passed in by the caller, and then this modal
                // page is dismissed. Without a caller navigation, bNavigation is null here.
                bNavigation.PushAsync(new EditSticker(s1 , null , null , null , true));
                Navigation.PopModalAsync();
            }
           
        }
        private  void CancelandGoBack()
        {
            Navigation.PopModalAsync();
        }

        public async Task GetFramesListFromServer()
        {
            await Task.Delay(1);
            var allEmojis = new ObservableCollection<ModelFrameList>();
            // The same time-stamped query is added to the frame list request. An empty reply
            // leaves allEmojis empty, so no groups are added.
            var result1 = await App.serverConnection.getDataFromServer(App.gFrameMasterUrl + "?t=" + DateTime.Now.ToString());
            if (result1 != "")
            {
                var json2 = JObject.Parse(result1);

                // The reply must have a "FrameMaster" array. Each entry maps to one frame set.
                var _Bgroup1 = json2["FrameMaster"].Children().ToList();
                foreach (JToken rank in _Bgroup1)
                {
                    var data = rank.ToObject<ModelFrameList>();
                    allEmojis.Add(data);
                }

            }
            foreach (var item in allEmojis)
            {
                var _obj = new ObservableRangeCollection<ModelEmoji>();
                // FrameCount comes as text and is parsed here. A non-numeric value throws and
                // stops the remaining sets. Image files are numbered from 1 to the count.
                var _count = int.Parse(item.FrameCount);
                for (int i = 1; i <= _count; i++)
                {
                    ModelEmoji emoItem = new ModelEmoji();
                    // Example path: base + FrameName/ImageVersion/3.png for the third frame of a
                    // png set.
                    emoItem.image_url = App.gFrameImageUrl + item.FrameName + "/" + item.ImageVersion + "/" + i + "." + item.FileType;
                    emoItem.orientation = item.Orientation;
                    // Any file type other than "svg" is treated as PNG.
                    if (item.FileType == "svg")
                    {
                        emoItem.isSVG = true;
                        emoItem.isPNG = false;
                    }
                    else
                    {
                        emoItem.isPNG = true;
                        emoItem.isSVG = false;
                    }

                    _obj.Add(emoItem);
                }

                // One row of 100 for every three frames, a partial row counted whole: 7 frames give
                // 300, and 1 or 2 frames give 100.
                var _Height = ((((_count + 2) / 3) * 100));
                bEmojiGroup.Add(new ModelEmojiGroup { groupname = item.FrameName, listHeight= _Height, emojis=_obj });
            }

        }
    }

}
