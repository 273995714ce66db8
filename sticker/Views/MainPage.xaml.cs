/*
 * Serves as its own binding source for the home screen. The constructor sets titles by platform,
 * stores shared paths on App, wires each button command to a handler and starts the ad-settings
 * load without awaiting it. The photo handlers set bIsBusy around picking or taking an image and
 * open the editor only when a stream comes back, while the board and sticker handlers push their
 * pages directly. getAdIds fills App-wide ad settings from a server response and, when ads are on,
 * adds a banner to AdViewPlaceHolder. OnAppearing refreshes bar heights and paddings on App each
 * time the page shows.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using sticker.CommandHelpers;
using sticker.Models;
using sticker.Renderers;
using sticker.Services;


namespace sticker.Views
{
    [DesignTimeVisible(true)]
	public partial class MainPage : ContentPage
    {
        bool initialLoad = true;

        /// <summary>
        /// Backing fields for the bindable properties below; each setter raises OnPropertyChanged
        /// with the property's own name so bindings to this page refresh.
        /// </summary>
        public IAsyncCommand _BtnCamera;
        public IAsyncCommand _BtnPhotos;
        public Command _BtnBlankBoard;
        public Command _BtnFrameBoard;
        public Command _BtnWhatsAppSticker;
        public Command _BtnShowInterstitialAd;
        bool _bIsBusy;
        bool _bEnableWhatsApp;
        string _bPageTitle1;
        string _bPageTitle2;

        public IAsyncCommand InitialLoadCommand { get; set; }

        public IAsyncCommand BtnCamera { get { return _BtnCamera; } set { _BtnCamera = value; OnPropertyChanged("BtnCamera"); } }
        public IAsyncCommand BtnPhotos { get { return _BtnPhotos; } set { _BtnPhotos = value; OnPropertyChanged("BtnPhotos"); } }
        public Command BtnBlankBoard { get { return _BtnBlankBoard; } set { _BtnBlankBoard = value; OnPropertyChanged("BtnBlankBoard"); } }
        public Command BtnFrameBoard { get { return _BtnFrameBoard; } set { _BtnFrameBoard = value; OnPropertyChanged("BtnFrameBoard"); } }
        public Command BtnWhatsAppSticker { get { return _BtnWhatsAppSticker; } set { _BtnWhatsAppSticker = value; OnPropertyChanged("BtnWhatsAppSticker"); } }
        public Command BtnShowInterstitialAd { get { return _BtnShowInterstitialAd; } set { _BtnShowInterstitialAd = value; OnPropertyChanged("BtnShowInterstitialAd"); } }
        /// <summary>
        /// Set true while GetPhoto or TakePhoto waits on the picker or camera and navigation, then
        /// reset to false.
        /// </summary>
        public bool bIsBusy { get { return _bIsBusy; } set { _bIsBusy = value; OnPropertyChanged("bIsBusy"); } }
        public bool bEnableWhatsApp { get { return _bEnableWhatsApp; } set { _bEnableWhatsApp = value; OnPropertyChanged("bEnableWhatsApp"); } }
        public string bPageTitle1 { get { return _bPageTitle1; } set { _bPageTitle1 = value; OnPropertyChanged("bPageTitle1"); } }
        public string bPageTitle2 { get { return _bPageTitle2; } set { _bPageTitle2 = value; OnPropertyChanged("bPageTitle2"); } }

        public MainPage()
        {
            InitializeComponent();
            // The page binds to itself, so the XAML resolves the Btn* commands and b* properties
            // from this class, which is why their setters raise change notifications.
            this.BindingContext = this;

            // On iOS bPageTitle1 stays null and the sticker option is off; every other platform
            // sets both titles and turns it on.
            if(Device.RuntimePlatform == "iOS")
            {
                bEnableWhatsApp = false;
                bPageTitle2 = "Photo Editor & Designer";
            }
            else
            {
                bEnableWhatsApp = true;
                bPageTitle1 = "Edit, Share Photos, Drawings, Memes";
                bPageTitle2 = "Make WhatsApp Stickers";
            }

            App.gAssembly = GetType().GetTypeInfo().Assembly;
            App.gDocumentsPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

            BtnPhotos = new AsyncCommand(GetPhoto);
            BtnCamera = new AsyncCommand(TakePhoto);
            BtnBlankBoard = new Command(BlankBoard);
            BtnFrameBoard = new Command(FrameBoard);
            BtnWhatsAppSticker = new Command(WhatsAppSticker);
            BtnShowInterstitialAd = new Command(ShowInterstitialAd);
            InitialLoadCommand = new AsyncCommand(InitialLoad);

            // Execute starts InitialLoad without the constructor waiting for it;
            // InitializeComponent has already run, so AdViewPlaceHolder exists when getAdIds adds
            // a banner.
            InitialLoadCommand.Execute(true);

            // ShowInterstitialAd calls through this instance, so it has to be assigned before that
            // command runs.
            App.gFaceBookCustomInterstitialAd = DependencyService.Get<FaceBookCustomInterstitialAd>();
        }

        public async Task InitialLoad()
        {
            await getAdIds();
        }

        public void ShowInterstitialAd()
        {
            App.gFaceBookCustomInterstitialAd.showInterstitialAd();
        }

        public void BlankBoard()
        {
            // A null stream opens the editor with an empty board.
            Navigation.PushAsync(new EditSticker(imageStream: null));
        }
        public void FrameBoard()
        {
            Navigation.PushModalAsync(new FramesLibrary(Navigation));
        }
        public async Task GetPhoto()
        {
            bIsBusy = true;

            // A null stream means no photo came back; the page then only clears the busy flag.
            Stream image = await App.photoFunctions.PickPhoto();

            if (image != null)
            {
                await Navigation.PushAsync(new EditSticker(image));
            }

            bIsBusy = false;
        }

        public async Task TakePhoto()
        {
            bIsBusy = true;
            Stream image = await App.photoFunctions.TakePhoto();
            if (image != null)
            {
                await Navigation.PushAsync(new EditSticker(image));
            }
            bIsBusy = false;

        }

        public void WhatsAppSticker()
        {
            Navigation.PushAsync(new MainStickerPage());
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Read again on every appearance and written to App globals for other layouts to use.
            NavigationAndStatusBar nbb = DependencyService.Get<NavigationAndStatusBar>();

            App.gNavBarHeight = nbb.GetNavigationBarHeight();
            App.gTopPadding = nbb.GetTopPadding();
            App.gBottomPadding = nbb.GetBottomPadding();

        }

        public async Task getAdIds()
        {
            // The current local time is appended as the t parameter, so each request URL differs.
            // An empty response leaves all App ad settings as they were and adds no banner.
            string adsInfo = await App.serverConnection.getDataFromServer(App.adUrl + "?t=" + DateTime.Now.ToString());

            if (adsInfo != "")
            {
                Ads ads = JsonConvert.DeserializeObject<Ads>(adsInfo);

                App.gShowAd = ads.Showad;
                App.gShowRewardAd = ads.Showrewarded;
                // short.Parse throws when RateCount or AdIntervalCount is not a whole number in
                // short range, which ends getAdIds before any later setting is assigned.
                App.gRateCount = short.Parse(ads.RateCount);
                App.gAdIntervalCount = short.Parse(ads.AdIntervalCount);

                // Uses App.gServerUrl when set and otherwise the fixed base address, with the key
                // from the response put into the query; the string ends in q= so a search term can
                // be appended.
                App.gSearchImageUrl = (App.gServerUrl ?? "https://www.googleapis.com/") + "customsearch/v1?key=" + ads.SearchAPIKey + "&cx=YOUR_SEARCH_ENGINE_ID&searchType=image&fileType=png&fields=items(link, displayLink)&q=";

                // Only Android takes the Android IDs; every other platform takes the iOS IDs.
                if (Device.RuntimePlatform == "Android")
                {
                    App.gMainBannerId = ads.AndroidFacebookMainBannerid;
                    App.gNativeId = ads.AndroidFacebooknativeid;
                    App.gInterId = ads.AndroidFacebookinterstitialid;
                    App.gRewardId = ads.AndroidFacebookrewardedid;
                }
                else
                {
                    App.gMainBannerId = ads.iOSFacebookMainBannerid;
                    App.gNativeId = ads.iOSFacebooknativeid;
                    App.gInterId = ads.iOSFacebookinterstitialid;
                    App.gRewardId = ads.iOSFacebookrewardedid;
                }

                // Only the exact value "X" adds the banner; any other value leaves the placeholder
                // empty and sets gMainBannerId to the text "false".
                if (App.gShowAd == "X")
                {
                    FacebookBannerAdView facebookBanner = new FacebookBannerAdView();
                    facebookBanner.VerticalOptions = LayoutOptions.FillAndExpand;
                    facebookBanner.HorizontalOptions = LayoutOptions.FillAndExpand;
                    AdViewPlaceHolder.Children.Add(facebookBanner);
                }
                else
                {
                    App.gMainBannerId = "false";
                }
            }
        }

        void OnButtonClicked(object sender, EventArgs args)
        {
            // Runs the same command as the sticker button, so both paths open MainStickerPage.
            BtnWhatsAppSticker.Execute(true);
        }
    }
}
