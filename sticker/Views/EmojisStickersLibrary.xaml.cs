/*
 * Shows a server-supplied catalog of sticker or frame images in groups, and on selection downloads
 * the chosen image and either saves it into a sticker or tray file or adds it to a sticker
 * editor's canvas. The constructor stores the mode, editor, sticker, pack and frame flag, makes
 * itself the binding context, wires the commands and starts loading at once. The loader appends
 * groups to bEmojiGroup, which the page binds to. A selection is routed on bMode: "EditSticker"
 * goes to the editor path and any other value to the pack path. Both paths close the modal page
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using MvvmHelpers;
using Newtonsoft.Json.Linq;
using SkiaSharp;
using sticker.Helpers;
using sticker.Models;
using Syncfusion.ListView.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace sticker.Views
{
    public partial class EmojisStickersLibrary : ContentPage
    {
        public CommandHelpers.IAsyncCommand _GetStickersListFromServerCommand;
        ObservableRangeCollection<ModelEmoji> _bEmojis = new ObservableRangeCollection<ModelEmoji>();
        public ObservableRangeCollection<ModelEmoji> bEmojis
        {
            get { return _bEmojis; }
            set { _bEmojis = value; OnPropertyChanged("bEmojis"); }
        }
        /// <summary>
        /// Filled in place by the loaders, which add to this collection rather than replacing it,
        /// so bound views see each group as it is added.
        /// </summary>
        ObservableRangeCollection<ModelEmojiGroup> _bEmojiGroup = new ObservableRangeCollection<ModelEmojiGroup>();
        public ObservableRangeCollection<ModelEmojiGroup> bEmojiGroup
        {
            get { return _bEmojiGroup; }
            set { _bEmojiGroup = value; OnPropertyChanged("bEmojiGroup"); }
        }
        Command<ItemSelectionChangedEventArgs> emojiItem;
        public CommandHelpers.IAsyncCommand GetStickersListFromServerCommand { get => _GetStickersListFromServerCommand; set { _GetStickersListFromServerCommand = value; OnPropertyChanged("GetStickersListFromServerCommand"); } }
        public Command<ItemSelectionChangedEventArgs> EmojiItem
        {
            get { return emojiItem; }
            set { emojiItem = value; }
        }
        public Command _CancelCommand;
        /// <summary>
        /// Compared against the exact strings "EditSticker", "AddStickerTray" and "AddSticker"; a
        /// null or other value reaches the pack path, which then writes nothing but still closes
        /// the page.
        /// </summary>
        string bMode = "";
        EditSticker editSticker;
        public Sticker sticker;
        public StickerPack stickerPack;
        public Command CancelCommand { get => _CancelCommand; set { _CancelCommand = value; OnPropertyChanged("CancelCommand"); } }
        public bool bIsFrame;
        /// <summary>
        /// Which arguments must be non-null depends on the mode: "EditSticker" needs the editor,
        /// "AddStickerTray" the pack, and "AddSticker" the sticker. _isFrame picks the frame
        /// catalog and also changes how bitmaps are placed on the editor canvas.
        /// </summary>
        public EmojisStickersLibrary(EditSticker _editSticker = null, string _mode = null, Sticker _sticker = null, StickerPack _stickerPack = null, bool _isFrame = false)
        {
            InitializeComponent();

            BindingContext = this;
            bMode = _mode;
            editSticker = _editSticker;
            sticker = _sticker;
            stickerPack = _stickerPack;
            bIsFrame = _isFrame;
      
            EmojiItem = new Command<ItemSelectionChangedEventArgs>(EmojiItemClicked);
            CancelCommand = new Command(CancelandGoBack);
            if (_isFrame)
            {
                GetStickersListFromServerCommand = new CommandHelpers.AsyncCommand(GetFramesListFromServer);
            }
            else
            {
                GetStickersListFromServerCommand = new CommandHelpers.AsyncCommand(GetStickersListFromServer);
            }
            // Loading starts during construction, so groups appear while the page is already
            // shown.
            GetStickersListFromServerCommand.Execute(true);
        }
    
        private void CancelandGoBack()
        {
            Navigation.PopModalAsync();
        }
        /// <summary>
        /// Uses only the first newly selected item and assumes there is at least one that is a
        /// ModelEmoji.
        /// </summary>
        private void EmojiItemClicked(ItemSelectionChangedEventArgs obj)
        {
            ModelEmoji emoji = obj.AddedItems[0] as ModelEmoji;
            if (bMode == "EditSticker")
            {
                addStickerToEditSticker(emoji);
            }
            else
            {
                addStickerToStickerPack(emoji);
            }
        }
        private void addStickerToStickerPack(ModelEmoji obj)
        {
            // Makes sure the documents folder exists before any file is written.
            if (!Directory.Exists(App.gDocumentsPath))
            {
                Directory.CreateDirectory(App.gDocumentsPath);
            }
            // The time suffix makes every request URL different, so a cached copy of the image is
            // not reused.
            Byte[] bImage = App.serverConnection.getImageFromServer(obj.image_url + "?t=" + DateTime.Now.ToString());
            // A null result means the download failed; nothing is saved, but the page still closes
            // below.
            if (bImage != null)
            {
                if (obj.isSVG)
                {
                    if (bMode == "AddStickerTray")
                    {
                        // Tray images are written at 96x96 and sticker images at 512x512; the SVG
                        // and bitmap branches use the same sizes per mode.
                        ImageFunctions.resizeSVGSaveFile(bImage, 96, 96, stickerPack.tray_image_file, true);
                        stickerPack.tray_image_url = stickerPack.tray_image_url;
                    }
                    else if (bMode == "AddSticker")
                    {
                        ImageFunctions.resizeSVGSaveFile(bImage, 512, 512, sticker.image_file, false);
                        sticker.image_url = sticker.image_url;
                    }
                }
                else
                {
                    if (bMode == "AddStickerTray")
                    {
                        // The bitmap from getReSizedBitmap is resized again to exactly 96x96 with
                        // no filtering, so the saved file has that size whatever the helper
                        // returned.
                        SKBitmap bmp = ImageFunctions.getReSizedBitmap(96, 96, bImage, null, true);
                        SKImageInfo info = new SKImageInfo(96, 96);
                        ImageFunctions.saveFile(bmp.Resize(info, SKFilterQuality.None), stickerPack.tray_image_file, true);
                        stickerPack.tray_image_url = stickerPack.tray_image_url;

                    }
                    else if (bMode == "AddSticker")
                    {
                        SKBitmap bmp = ImageFunctions.getReSizedBitmap(512, 512, bImage, null, true);
                        SKImageInfo info = new SKImageInfo(512, 512);
                        ImageFunctions.saveFile(bmp.Resize(info, SKFilterQuality.None), sticker.image_file, false);
                        sticker.image_url = sticker.image_url;
                    }
                }
            }
            // Runs in every case, including a failed download or an unmatched mode.
            Navigation.PopModalAsync();
        }
        /// <summary>
        /// Nothing is written to disk here; the image becomes a new canvas item in the editor that
        /// opened this page.
        /// </summary>
        private void addStickerToEditSticker(ModelEmoji obj)
        {
            Byte[] bImage = App.serverConnection.getImageFromServer(obj.image_url + "?t=" + DateTime.Now.ToString());
            if (bImage != null)
            {
                if (obj.isSVG)
                {
                    // SVG items are always made at 500x500 and get neither the canvas-based size
                    // nor the frame rotation below, even when bIsFrame is set.
                    CanvasItem canvasItem = ImageFunctions.resizeSVGCanvasItem(bImage, 500, 500);
                    editSticker.CanvasItems.Add(canvasItem);
                }
                else
                {
                    SKBitmap bmp;
                    // Frames are sized from the app's canvas height and width, while plain
                    // stickers use a fixed 500x500.
                    if (bIsFrame)
                    {
                        // The canvas height is passed before the width here.
                        bmp = ImageFunctions.getReSizedBitmap((int)App.gCanvasHeight, (int)App.gCanvasWidth, bImage, null, true);
                    }
                    else
                    {
                        bmp = ImageFunctions.getReSizedBitmap(500, 500, bImage, null, true);
                    }
                    // The editor's canvas height is passed to build the item.
                    CanvasItem canvasItem = ImageFunctions.getBitmapCanvasItem(bmp, editSticker.v.bCanvasHeight);
                    if (bIsFrame)
                    {
                        // The frame matrix first shifts the item up by the canvas width, then
                        // PostConcat applies the 90 degree rotation about the origin after that
                        // shift. With a width of 400, a point (x, y) becomes (x, y - 400) and then
                        // (400 - y, x), so the top-left corner lands at (400, 0).
                        SKMatrix matrix = SKMatrix.MakeIdentity();
                        matrix.TransX = 0;
                        matrix.TransY = (int)App.gCanvasWidth * -1;
                        SKMatrix rotation = new SKMatrix();
                        SKMatrix.RotateDegrees(ref rotation, 90, 0, 0);
                        SKMatrix.PostConcat(ref matrix, rotation);
                        canvasItem.matrix = matrix;
                    }
                    editSticker.CanvasItems.Add(canvasItem);
                }
                // The newly added item is always last, so selecting Count - 1 makes it the current
                // item before the redraw.
                editSticker.mClickedCanvasItemIndex = editSticker.CanvasItems.Count - 1;
                editSticker.ReDrawAllCanvasItems();
            }
            // The editor's popup and this page are closed even when the download returned nothing.
            editSticker.CloseAddItemsPopUp();
            Navigation.PopModalAsync();
        }
        /// <summary>
        /// Expects a JSON object whose "StickerMaster" array holds entries that map onto
        /// ModelStickerList; each entry becomes one group of numbered image URLs.
        /// </summary>
        public async Task GetStickersListFromServer()
        {
            // Awaiting here lets the constructor return before the server request begins.
            await Task.Delay(1);

            List<JToken> stickerList = new List<JToken>();
            ObservableCollection<ModelStickerList> stickerMaster = new ObservableCollection<ModelStickerList>();

            string sJsonString = await App.serverConnection.getDataFromServer(App.gStickerMasterUrl + "?t=" + DateTime.Now.ToString());
            // An empty reply leaves stickerMaster empty, so no groups are added.
            if (sJsonString != "")
            {
                stickerList = JObject.Parse(sJsonString)["StickerMaster"].Children().ToList();

                foreach (JToken stickerToken in stickerList)
                {
                    ModelStickerList stickerModel = stickerToken.ToObject<ModelStickerList>();
                    stickerMaster.Add(stickerModel);
                }
            }
            int i = 1;
            foreach (ModelStickerList stickerModel in stickerMaster)
            {
                ObservableRangeCollection<ModelEmoji> emojis = new ObservableRangeCollection<ModelEmoji>();
                // StickerCount arrives as text; a non-numeric value makes int.Parse throw, and 0
                // gives an empty group with height 0.
                int countFiles = int.Parse(stickerModel.StickerCount);
                for (int j = 1; j <= countFiles; j++)
                {
                    ModelEmoji emoji = new ModelEmoji();
                    // Files are numbered from 1: name "cats", version "2", type "png" and j = 3
                    // give the base URL followed by "cats/2/3.png".
                    emoji.image_url = App.gStickerImageUrl + stickerModel.StickerName + "/" + stickerModel.ImageVersion + "/" + j + "." + stickerModel.FileType;
                    // Only the exact lowercase "svg" marks an SVG; any other type, including
                    // "SVG", is treated as PNG.
                    if (stickerModel.FileType == "svg")
                    {
                        emoji.isSVG = true;
                        emoji.isPNG = false;
                    }
                    else
                    {
                        emoji.isSVG = false;
                        emoji.isPNG = true;
                    }

                    emojis.Add(emoji);
                }
                // One row of 100 for every three files, a partial row counted whole: a group of 7
                // files gets 300, and a group of 1 or 2 files gets 100.
                double groupHeight = ((countFiles + 2) / 3) * 100;
                bEmojiGroup.Add(new ModelEmojiGroup() { groupname = stickerModel.StickerName, listHeight = groupHeight, emojis = emojis });
                // i counts only server groups, so when gShowAd is "X" an empty 300-high "Ad" group
                // follows the 1st, 4th, 8th, 12th and 16th groups; five groups yield seven list
                // entries, with ads after groups 1 and 4.
                switch (i)
                {
                    case 1:
                    case 4:
                    case 8:
                    case 12:
                    case 16:
                        if (App.gShowAd == "X")
                        {
                            emojis = new ObservableRangeCollection<ModelEmoji>();
                            bEmojiGroup.Add(new ModelEmojiGroup() { groupname = "Ad", listHeight = 300, emojis = emojis });
                        }
                        break;
                    default:
                        break;
                }
                i++;
            }
        }
        /// <summary>
        /// Follows the same steps as the sticker loader but reads "FrameMaster" from the frame URLs
        /// and copies each frame entry's Orientation onto its items.
        /// </summary>
        public async Task GetFramesListFromServer()
        {
            await Task.Delay(1);

            List<JToken> frameList = new List<JToken>();
            ObservableCollection<ModelFrameList> frameMaster = new ObservableCollection<ModelFrameList>();

            string sJsonString = await App.serverConnection.getDataFromServer(App.gFrameMasterUrl + "?t=" + DateTime.Now.ToString());
            if (sJsonString != "")
            {
                frameList = JObject.Parse(sJsonString)["FrameMaster"].Children().ToList();

                foreach (JToken frameToken in frameList)
                {
                    ModelFrameList frameModel = frameToken.ToObject<ModelFrameList>();
                    frameMaster.Add(frameModel);
                }
            }
            int i = 1;
            foreach (ModelFrameList frameModel in frameMaster)
            {
                ObservableRangeCollection<ModelEmoji> emojis = new ObservableRangeCollection<ModelEmoji>();
                // As with stickers, a non-numeric FrameCount throws and 0 gives an empty group.
                int countFiles = int.Parse(frameModel.FrameCount);
                for (int j = 1; j <= countFiles; j++)
                {
                    ModelEmoji emoji = new ModelEmoji();
                    emoji.image_url = App.gFrameImageUrl + frameModel.FrameName + "/" + frameModel.ImageVersion + "/" + j + "." + frameModel.FileType;
                    emoji.orientation = frameModel.Orientation;
                    if (frameModel.FileType == "svg")
                    {
                        emoji.isSVG = true;
                        emoji.isPNG = false;
                    }
                    else
                    {
                        emoji.isSVG = false;
                        emoji.isPNG = true;
                    }

                    emojis.Add(emoji);
                }
                // Uses the same three-per-row height rule as the sticker groups.
                double groupHeight = ((countFiles + 2) / 3) * 100;
                bEmojiGroup.Add(new ModelEmojiGroup() { groupname = frameModel.FrameName, listHeight = groupHeight, emojis = emojis });
                // Ad placement uses the same positions and gShowAd check as the sticker loader.
                switch (i)
                {
                    case 1:
                    case 4:
                    case 8:
                    case 12:
                    case 16:
                        if (App.gShowAd == "X")
                        {
                            emojis = new ObservableRangeCollection<ModelEmoji>();
                            bEmojiGroup.Add(new ModelEmojiGroup() { groupname = "Ad", listHeight = 300, emojis = emojis });
                        }
                        break;
                    default:
                        break;
                }
                i++;
            }
        }
    }
}
