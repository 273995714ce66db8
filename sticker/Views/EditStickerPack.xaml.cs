/*
 * Shows one sticker pack for editing and sends it to WhatsApp. The constructor makes the page its
 * own binding context and wires each command to a private handler. Only for a pack the user owns
 * does it hook name-entry focus events and list selection; other packs get a read-only name, no
 * selection and a hidden delete button. Tapping the tray image or a sticker records the target in
 * isTrayClicked and selectedItem, then shows the add-item popup, whose photo, camera, blank and
 * library actions push an editor for that target. Adding to WhatsApp goes one of two ways: on iOS
 * the pack is re-encoded as base64 images and handed over as JSON; elsewhere the shared pack list
 * is saved, server images are cached locally, and a platform service is called with the pack's
 * identifier and name.
 */
using System;
using System.Collections.Generic;
using System.IO;

using System.Linq;
using System.Threading.Tasks;
using MvvmHelpers;
using Newtonsoft.Json;
using SkiaSharp;
using SkiaSharp.Extended.Svg;
using sticker.CommandHelpers;
using sticker.Models;
using sticker.Renderers;
using sticker.Services;
using Syncfusion.XForms.Border;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using Color = Xamarin.Forms.Color;

namespace sticker.Views {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditStickerPack : ContentPage {

        /// <summary>
        /// Command backing fields. Each public property below raises OnPropertyChanged when
        /// replaced, so bindings made against this page, which is its own BindingContext, see the
        /// new command.
        /// </summary>
        public IAsyncCommand<Sticker> _StickerTapCommand;
        public IAsyncCommand _AddStickerPackToWhatsAppCommand;
        public Command _PublishStickerPackCommand;
        public IAsyncCommand _DeleteStickerPackCommand;
        public IAsyncCommand _PhotoCommand;
        public IAsyncCommand _CameraCommand;
        public Command _BtnBlankBoard;
        public Command _AddStickerCommand;
        public IAsyncCommand _CancelCommand;
        public Command _BtnShowInterstitialAd;

        /// <summary>
        /// Starts as an empty pack but is replaced by the constructor argument, and is set to null
        /// after a delete.
        /// </summary>
        private StickerPack _bEditStickerPack = new StickerPack();
        /// <summary>
        /// Set true while a photo is picked, or while a pack is prepared for WhatsApp, and reset
        /// afterwards.
        /// </summary>
        private bool _bIsBusy;
        /// <summary>
        /// Starts true and is recomputed in the constructor from isOwnStickerPack.
        /// </summary>
        private bool _bIsDeleteVisible = true;

        public IAsyncCommand<Sticker> StickerTapCommand {
            get { return _StickerTapCommand; }
            set {
                _StickerTapCommand = value;
                OnPropertyChanged(nameof(StickerTapCommand));
            }
        }
        public IAsyncCommand AddStickerPackToWhatsAppCommand {
            get { return _AddStickerPackToWhatsAppCommand; }
            set {
                _AddStickerPackToWhatsAppCommand = value;
                OnPropertyChanged(nameof(AddStickerPackToWhatsAppCommand));
            }
        }
        public Command PublishStickerPackCommand {
            get { return _PublishStickerPackCommand; }
            set {
                _PublishStickerPackCommand = value;
                OnPropertyChanged(nameof(PublishStickerPackCommand));
            }
        }
        public IAsyncCommand DeleteStickerPackCommand {
            get { return _DeleteStickerPackCommand; }
            set {
                _DeleteStickerPackCommand = value;
                OnPropertyChanged(nameof(DeleteStickerPackCommand));
            }
        }
        public IAsyncCommand PhotoCommand {
            get { return _PhotoCommand; }
            set {
                _PhotoCommand = value;
                OnPropertyChanged(nameof(PhotoCommand));
            }
        }
        public IAsyncCommand CameraCommand {
            get { return _CameraCommand; }
            set {
                _CameraCommand = value;
                OnPropertyChanged(nameof(CameraCommand));
            }
        }
        public Command BtnBlankBoard {
            get { return _BtnBlankBoard; }
            set {
                _BtnBlankBoard = value;
                OnPropertyChanged(nameof(BtnBlankBoard));
            }
        }
        public Command AddStickerCommand {
            get { return _AddStickerCommand; }
            set {
                _AddStickerCommand = value;
                OnPropertyChanged(nameof(AddStickerCommand));
            }
        }
        public IAsyncCommand CancelCommand {
            get { return _CancelCommand; }
            set {
                _CancelCommand = value;
                OnPropertyChanged(nameof(CancelCommand));
            }
        }
        public Command BtnShowInterstitialAd {
            get { return _BtnShowInterstitialAd; }
            set {
                _BtnShowInterstitialAd = value;
                OnPropertyChanged(nameof(BtnShowInterstitialAd));
            }
        }

        /// <summary>
        /// Setting it to null in DeleteStickerPack also notifies bindings before the page is
        /// popped.
        /// </summary>
        public StickerPack bEditStickerPack {
            get { return _bEditStickerPack; }
            set {
                _bEditStickerPack = value;
                OnPropertyChanged(nameof(bEditStickerPack));
            }
        }
        public bool bIsBusy {
            get { return _bIsBusy; }
            set {
                _bIsBusy = value;
                OnPropertyChanged(nameof(bIsBusy));
            }
        }
        public bool bIsDeleteVisible {
            get { return _bIsDeleteVisible; }
            set {
                _bIsDeleteVisible = value;
                OnPropertyChanged(nameof(bIsDeleteVisible));
            }
        }

        /// <summary>
        /// The sticker that popup actions act on when isTrayClicked is false. A tap or list
        /// selection sets it, and it keeps its value until the next one.
        /// </summary>
        private Sticker selectedItem;

        /// <summary>
        /// True when the popup was opened from the tray image, so popup actions target the pack's
        /// tray instead of selectedItem.
        /// </summary>
        private bool isTrayClicked;
        /// <summary>
        /// The owner page, whose bStickerPacksOwn list loses this pack on delete.
        /// </summary>
        private MainStickerPage mainStickerPage;

        /// <summary>
        /// The pack name captured when the name entry gains focus, and compared on unfocus to
        /// detect an edit.
        /// </summary>
        private string bStickerPackName = string.Empty;

        /// <summary>
        /// bEditStickerPack must be assigned before isOwnStickerPack is read, because that flag
        /// decides between editable and read-only wiring.
        /// </summary>
        public EditStickerPack(MainStickerPage _mainStickerPage, StickerPack _stickerPack) {

            InitializeComponent();

            this.BindingContext = this;

            mainStickerPage = _mainStickerPage;

            StickerTapCommand = new AsyncCommand<Sticker>(StickerTapped);
            AddStickerPackToWhatsAppCommand = new AsyncCommand(AddStickerPackToWhatsApp);
            DeleteStickerPackCommand = new AsyncCommand(DeleteStickerPack);

            PhotoCommand = new AsyncCommand(getPhoto);
            CameraCommand = new AsyncCommand(getCamera);
            BtnBlankBoard = new Command(BlankBoard);
            AddStickerCommand = new Command(getSticker);
            CancelCommand = new AsyncCommand(CloseAddItemPopUp);

            BtnShowInterstitialAd = new Command(ShowInterstitialAd);

            bEditStickerPack = _stickerPack;

            // For packs the user doesn't own, the focus and selection handlers are never attached,
            // so no rename is saved and taps on list items do nothing.
            if (bEditStickerPack.isOwnStickerPack) {
                this.EntryPackName.Focused += EntryPackName_Focused;
                this.EntryPackName.Unfocused += EntryPackName_Unfocused;

                this.listView.SelectionChanged += ListView_SelectionChanged;

                bIsDeleteVisible = true;

            } else {
                this.EntryPackName.IsEnabled = false;

                this.listView.SelectionMode = Syncfusion.ListView.XForms.SelectionMode.None;

                bIsDeleteVisible = false;

            }

        }

        /// <summary>
        /// Takes a snapshot of the entry text for EntryPackName_Unfocused to compare against.
        /// </summary>
        private void EntryPackName_Focused(object sender, FocusEventArgs e) {
            bStickerPackName = EntryPackName.Text;
        }
        /// <summary>
        /// If the text changed, stores the current pack object at the index of the shared entry
        /// with the same identifier and saves the content file. A pack missing from
        /// App.gStickerPacksAll is not saved. Example: focusing on "Cats" and leaving with "Cats 2"
        /// saves, while leaving with "Cats" does nothing.
        /// </summary>
        private void EntryPackName_Unfocused(object sender, FocusEventArgs e) {

            if (bStickerPackName != EntryPackName.Text) {
                var _pack = App.gStickerPacksAll.Where(o => o.identifier == bEditStickerPack.identifier).FirstOrDefault();
                if (_pack != null) {
                    App.gStickerPacksAll[App.gStickerPacksAll.IndexOf(_pack)] = bEditStickerPack;
                    App.contentFileFunctions.UpdateContentFile();
                }
            }

        }

        /// <summary>
        /// Shows the interstitial ad through the app-wide ad object when BtnShowInterstitialAd
        /// runs.
        /// </summary>
        public void ShowInterstitialAd() {
            App.gFaceBookCustomInterstitialAd.showInterstitialAd();
        }

        /// <summary>
        /// Runs only after the user confirms. It removes the pack from the shared list, saving the
        /// content file only when a match was found, then from the owner page's list, then deletes
        /// the tray file and each sticker file that exists under App.gDocumentsPath.
        /// </summary>
        private async Task DeleteStickerPack() {

            if (await DisplayAlert("Alert", "Do you want to delete this sticker pack", "Yes", "No")) {

                var _pack = App.gStickerPacksAll.Where(o => o.identifier == bEditStickerPack.identifier).FirstOrDefault();

                if (_pack != null) {
                    App.gStickerPacksAll.Remove(_pack);
                    App.contentFileFunctions.UpdateContentFile();
                }
                // This removal runs even when the shared list had no matching identifier.
                mainStickerPage.bStickerPacksOwn.Remove(bEditStickerPack);

                var _fileName = Path.Combine(App.gDocumentsPath, bEditStickerPack.tray_image_file);

                if (File.Exists(_fileName)) {
                    File.Delete(_fileName);
                }

                // Sticker files are located through _image_file here, while other methods read
                // image_file.
                foreach (var item in bEditStickerPack.stickers) {
                    _fileName = Path.Combine(App.gDocumentsPath, item._image_file);

                    if (File.Exists(_fileName)) {
                        File.Delete(_fileName);
                    }
                }

                // Cleared only after the loop, because the file names above are read from this
                // pack.
                bEditStickerPack = null;

                // Yields once before popping the page.
                await Task.Delay(1);

                await Navigation.PopAsync();
            }

        }

        /// <summary>
        /// Opens the add-item popup aimed at the tray. The tap is ignored for packs the user
        /// doesn't own.
        /// </summary>
        private void TrayImageTapped(object sender, EventArgs args) {
            if (bEditStickerPack.isOwnStickerPack) {
                isTrayClicked = true;
                AddItemsContentView.IsVisible = true;
            }
        }

        private async Task CloseAddItemPopUp() {
            await Task.Delay(1); //dummy delay to create touch effect   
            AddItemsContentView.IsVisible = false;            
        }

        /// <summary>
        /// Command route for choosing a sticker. It sets the same state as
        /// ListView_SelectionChanged, so the popup actions treat both routes the same way.
        /// </summary>
        private async Task StickerTapped(Sticker _item) {
            if (bEditStickerPack.isOwnStickerPack) {

                selectedItem = _item;
                isTrayClicked = false;

                await Task.Delay(1); //dummy delay to create touch effect
                AddItemsContentView.IsVisible = true;
            }
        }

        /// <summary>
        /// SelectedItems is cleared on every call, for owned packs and others alike. No item stays
        /// selected, so a later tap on the same sticker changes the selection again.
        /// </summary>
        private async void ListView_SelectionChanged(object sender, Syncfusion.ListView.XForms.ItemSelectionChangedEventArgs e) {
            if (bEditStickerPack.isOwnStickerPack) { 
                selectedItem = listView.SelectedItem as Sticker;
                isTrayClicked = false;
                await Task.Delay(1); //dummy delay to create touch effect                
                AddItemsContentView.IsVisible = true;
            }
            listView.SelectedItems.Clear();
        }

        /// <summary>
        /// isTrayClicked is cleared after a page is pushed, and by a tap on a sticker, so a
        /// cancelled tray choice leaves the next sticker alone.
        /// </summary>
        private async Task getPhoto() {
            // A null stream means nothing was picked. In that case no editor opens and only the
            // popup closes.
            bIsBusy = true;

            Stream _stream = await App.photoFunctions.PickPhoto();

            if (_stream != null) {
                if (isTrayClicked) {
                    // Tray edits pass the pack so the editor can set its tray, while sticker edits
                    // pass selectedItem. The title string distinguishes the two modes.
                    await Navigation.PushAsync(new EditSticker(_stream, "WhatsApp Sticker Tray", null, bEditStickerPack));
                    isTrayClicked = false;
                } else {
                    await Navigation.PushAsync(new EditSticker(_stream, "WhatsApp Sticker", selectedItem));
                }
            }

            // Runs whether or not a page was pushed, so a cancelled pick still hides the popup and
            // clears the busy flag.
            AddItemsContentView.IsVisible = false;
            bIsBusy = false;

        }

        /// <summary>
        /// Same flow as getPhoto, but the stream comes from a camera capture.
        /// </summary>
        private async Task getCamera() {
            bIsBusy = true;

            Stream _stream = await App.photoFunctions.TakePhoto();

            if (_stream != null) {
                if (isTrayClicked) {
                    await Navigation.PushAsync(new EditSticker(_stream, "WhatsApp Sticker Tray", null, bEditStickerPack));
                    isTrayClicked = false;
                } else {
                    await Navigation.PushAsync(new EditSticker(_stream, "WhatsApp Sticker", selectedItem));
                }
            }

            AddItemsContentView.IsVisible = false;
            bIsBusy = false;

        }

        /// <summary>
        /// Opens the editor with no source stream. The push is not awaited, so the popup hides and
        /// isTrayClicked resets while the navigation is still in progress.
        /// </summary>
        public void BlankBoard() {

            if (isTrayClicked) {
                Navigation.PushAsync(new EditSticker(null, "WhatsApp Sticker Tray", null, bEditStickerPack));
                isTrayClicked = false;
            } else {
                Navigation.PushAsync(new EditSticker(null, "WhatsApp Sticker", selectedItem));
            }

            AddItemsContentView.IsVisible = false;

        }

        /// <summary>
        /// Same targeting as BlankBoard, but opens the emoji and sticker library modally, in
        /// "AddStickerTray" or "AddSticker" mode.
        /// </summary>
        public void getSticker() {

            if (isTrayClicked) {
                Navigation.PushModalAsync(new EmojisStickersLibrary(null, "AddStickerTray", null, bEditStickerPack));
                isTrayClicked = false;
            } else {
                Navigation.PushModalAsync(new EmojisStickersLibrary(null, "AddSticker", selectedItem));
            }

            AddItemsContentView.IsVisible = false;

        }

        private async Task AddStickerPackToWhatsApp() {
            bIsBusy = true;
            // Yields once so the busy flag can reach the UI before the synchronous work below.
            await Task.Delay(1);


            // On iOS the whole job moves to generateStickers_iOS, which resets bIsBusy itself.
            if (Device.RuntimePlatform == "iOS") {
                generateStickers_iOS();
            } else {
                // The pack published as App.StickerPackWhatsApp supplies the identifier and name
                // passed to the platform service below.
                bEditStickerPack.alreadyAdded = true;

                App.StickerPackWhatsApp = this.bEditStickerPack;

                var _bStickerPackJson = new StickerPackJsonWhatsApp();
                _bStickerPackJson.StickerPacks = new ObservableRangeCollection<StickerPack>();

                // A pack not yet in the shared list is added, so the saved content file includes
                // it.
                if (App.gStickerPacksAll.Where(o => o.identifier == bEditStickerPack.identifier).FirstOrDefault() == null) {
                    App.gStickerPacksAll.Add(bEditStickerPack);
                }

                _bStickerPackJson.StickerPacks.ReplaceRange(App.gStickerPacksAll);

                // For packs the user doesn't own, the tray and every sticker are downloaded from
                // their URLs and written to local files before the content file is saved. All of
                // this runs synchronously.
                if (!bEditStickerPack.isOwnStickerPack) {
                    GetImageFileFromServerAndSaveLocal(bEditStickerPack.tray_image_file, bEditStickerPack.tray_image_url, true);

                    foreach (var item in bEditStickerPack.stickers) {
                        GetImageFileFromServerAndSaveLocal(item.image_file, item.image_url);
                    }
                }

                App.contentFileFunctions.UpdateContentFile();

                // A failure in the platform call is logged and reported to the user, and bIsBusy
                // is still reset afterwards.
                try {
                    DependencyService.Get<AddStickersToWhatsapp>().AddStickers(App.StickerPackWhatsApp.identifier, App.StickerPackWhatsApp.name);
                } catch (Exception ex) {
                    Console.WriteLine("Unable to add stickers - " + ex.Message);
                    DisplayAlert("Try Again", "Unable to add Sticker Pack to WhatsApp", "OK");
                }

                bIsBusy = false;
            }

        }

        private void GetImageFileFromServerAndSaveLocal(string _filename, string _url, bool _tray = false) {
            // Fetches synchronously. The URL gets "?t=" plus the current time, so repeated fetches
            // of the same image use different URLs. A null response writes nothing.
            byte[] _byte = App.serverConnection.getImageFromServer(_url + "?t=" + DateTime.Now.ToString());

            if (_byte != null) {

                SKBitmap _bitmap;

                // Tray images and stickers are written in different formats. Every tray becomes
                // a 96x96 PNG, and every sticker becomes a 512x512 WebP.
                if (_tray) {

                    // SVG trays are rendered rather than decoded: scaled so the longer side is 96
                    // and centered. Example: a 200x100 picture gives scale 0.48, a drawn size of
                    // 96x48, TransX 0 and TransY 24.
                    if (bEditStickerPack.isSVG) {

                        SKSvg _skSvg = new SKSvg();

                        Stream _stream = new MemoryStream(_byte);
                        _skSvg.Load(_stream);

                        SKRect _rect = _skSvg.Picture.CullRect;

                        var maxDimension = Math.Max(_rect.Width, _rect.Height);
                        var scale = 96 / maxDimension;
                        var matrix = SKMatrix.MakeScale(scale, scale);
                        matrix.TransX = (96 - (_rect.Width * scale)) / 2;
                        matrix.TransY = (96 - (_rect.Height * scale)) / 2;

                        _bitmap = new SKBitmap(96, 96, false);
                        var _canvas = new SKCanvas(_bitmap);

                        // Clearing to transparent keeps the margins around a non-square picture
                        // empty.
                        _canvas.Clear(SKColors.Transparent);
                        _canvas.SetMatrix(matrix);
                        _canvas.DrawPicture(_skSvg.Picture);

                    } else {
                        // Raster images are stretched to 96x96 with no aspect-ratio correction
                        // and no filtering.
                        _bitmap = SKBitmap.Decode(_byte);
                        SKImageInfo _info = new SKImageInfo(96, 96);
                        _bitmap = _bitmap.Resize(_info, SKFilterQuality.None);
                    }

                    SKData _data = SKImage.FromBitmap(_bitmap).Encode(SKEncodedImageFormat.Png, 50);

                    // Written under App.gDocumentsPath with the tray file name. File.WriteAllBytes
                    // replaces any earlier file.
                    File.WriteAllBytes(Path.Combine(App.gDocumentsPath, _filename), _data.ToArray());


                } else {

                    SKData _data;

                    // Same fit-and-center math at 512. Example: a 1024x512 picture gives scale
                    // 0.5, a drawn size of 512x256, TransX 0 and TransY 128.
                    if (bEditStickerPack.isSVG) {
                        SKSvg _skSvg = new SKSvg();

                        Stream _stream = new MemoryStream(_byte);
                        _skSvg.Load(_stream);

                        SKRect _rect = _skSvg.Picture.CullRect;

                        var maxDimension = Math.Max(_rect.Width, _rect.Height);
                        var scale = 512 / maxDimension;
                        var matrix = SKMatrix.MakeScale(scale, scale);
                        matrix.TransX = (512 - (_rect.Width * scale)) / 2;
                        matrix.TransY = (512 - (_rect.Height * scale)) / 2;

                        _bitmap = new SKBitmap(512, 512, false);
                        var _canvas = new SKCanvas(_bitmap);

                        _canvas.Clear(SKColors.Transparent);
                        _canvas.SetMatrix(matrix);
                        _canvas.DrawPicture(_skSvg.Picture);

                        // Stickers are WebP at quality 50, while trays use PNG.
                        _data = SKImage.FromBitmap(_bitmap).Encode(SKEncodedImageFormat.Webp, 50);

                    } else {
                        // Raster stickers are stretched to 512x512 without filtering, the same way
                        // raster trays are stretched to 96x96.
                        _bitmap = SKBitmap.Decode(_byte);
                        SKImageInfo _info = new SKImageInfo(512, 512);
                        _bitmap = _bitmap.Resize(_info, SKFilterQuality.None);
                        _data = SKImage.FromBitmap(_bitmap).Encode(SKEncodedImageFormat.Webp, 50);
                    }

                    File.WriteAllBytes(Path.Combine(App.gDocumentsPath, _filename), _data.ToArray());
                }
            }

        }

        /// <summary>
        /// Builds a StickerPack_iOS whose images are base64 strings and hands its JSON to the
        /// platform service. Store links are left null, and the publisher comes from App.publisher.
        /// </summary>
        private void generateStickers_iOS() {
            bIsBusy = true;

            var _stickerPack_iOS = new StickerPack_iOS();
            _stickerPack_iOS.ios_app_store_link = null;
            _stickerPack_iOS.android_play_store_link = null;

            _stickerPack_iOS.identifier = bEditStickerPack.identifier;
            _stickerPack_iOS.name = bEditStickerPack.name;
            _stickerPack_iOS.publisher = App.publisher;

            // Owned packs read their images from local files, and other packs download them from
            // their URLs.
            if (bEditStickerPack.isOwnStickerPack) {
                _stickerPack_iOS.tray_image = getbase64StringLocal(bEditStickerPack.tray_image_url, true);
            } else {
                _stickerPack_iOS.tray_image = getbase64StringServer(bEditStickerPack.tray_image_url, true);
            }

            _stickerPack_iOS.stickers = new System.Collections.ObjectModel.ObservableCollection<Sticker_iOS>();

            foreach (var item in bEditStickerPack.stickers) {
                var _sticker_iOS = new Sticker_iOS();

                if (bEditStickerPack.isOwnStickerPack) {
                    _sticker_iOS.image_data = getbase64StringLocal(item.image_file);
                } else {
                    _sticker_iOS.image_data = getbase64StringServer(item.image_url);
                }

                // Every sticker gets the same two fixed emojis.
                _sticker_iOS.emojis = new List<string>() { "☕", "🙂" };

                // A sticker whose image file is missing, or whose download returned null, is left
                // out. The sent pack can therefore have fewer stickers than the source.
                if(_sticker_iOS.image_data != null) {
                    _stickerPack_iOS.stickers.Add(_sticker_iOS);
                }
            }

            // The busy flag is cleared before serialization and before the platform call.
            bIsBusy = false;

            var _json = JsonConvert.SerializeObject(_stickerPack_iOS);
            DependencyService.Get<AddStickersToWhatsapp>().AddStickers_iOS(_json);

        }

        /// <summary>
        /// Reads a file under App.gDocumentsPath and returns it as base64: a 96x96 PNG for trays,
        /// otherwise a 512x512 WebP. A missing file gives null. Images are stretched to the target
        /// size, so a 600x300 source becomes 512x512.
        /// </summary>
        private string getbase64StringLocal (string _filename,bool _tray = false) {
            string _path = Path.Combine(App.gDocumentsPath, _filename);
            
            if (File.Exists(_path)) {

                SKBitmap _bitmap = SKBitmap.Decode(File.ReadAllBytes(_path));

                if (_tray) {
                    SKImageInfo _info = new SKImageInfo(96, 96);
                    _bitmap = _bitmap.Resize(_info, SKFilterQuality.None);
                    return Convert.ToBase64String(SKImage.FromBitmap(_bitmap).Encode(SKEncodedImageFormat.Png, 50).ToArray());
                } else {
                    SKImageInfo _info = new SKImageInfo(512, 512);
                    _bitmap = _bitmap.Resize(_info, SKFilterQuality.None);
                    return Convert.ToBase64String(SKImage.FromBitmap(_bitmap).Encode(SKEncodedImageFormat.Webp, 50).ToArray());
                }

            } else {
                return null;
            }

        }

        /// <summary>
        /// Same encoding as getbase64StringLocal, but the bytes come from a time-stamped server
        /// request, and a null download gives null. Unlike GetImageFileFromServerAndSaveLocal, it
        /// has no SVG path.
        /// </summary>
        private string getbase64StringServer(string _url, bool _tray = false) {
            byte[] _byte = App.serverConnection.getImageFromServer(_url + "?t=" + DateTime.Now.ToString());
            if (_byte != null) {

                SKBitmap _bitmap = SKBitmap.Decode(_byte);

                if (_tray) {
                    SKImageInfo _info = new SKImageInfo(96, 96);
                    _bitmap = _bitmap.Resize(_info, SKFilterQuality.None);
                    return Convert.ToBase64String(SKImage.FromBitmap(_bitmap).Encode(SKEncodedImageFormat.Png, 50).ToArray());
                } else {
                    SKImageInfo _info = new SKImageInfo(512, 512);
                    _bitmap = _bitmap.Resize(_info, SKFilterQuality.None);
                    return Convert.ToBase64String(SKImage.FromBitmap(_bitmap).Encode(SKEncodedImageFormat.Webp, 50).ToArray());
                }

            } else {
                return null;
            }

        }

        /// <summary>
        /// Empty override, so nothing on the page is reloaded when it appears again, such as after
        /// returning from an editor.
        /// </summary>
        protected override void OnAppearing() {
        }

    }
}
