/*
 * Holds the app's global state in static fields that other code reads, and fills them once when
 * the App is constructed. The constructor registers the component license and reads an optional
 * server host override. It then builds the sticker, frame and ad paths from the build flag and
 * version, and derives a display scale against a fixed design size. Last, it creates the shared
 * helpers and an HttpClient and opens the first page. The lifecycle hooks are empty.
 */
using Syncfusion.Licensing;

using sticker.Models;
using sticker.Services;
using sticker.Views;

using System.Net.Http;
using System.Reflection;

using Xamarin.Essentials;
using Xamarin.Forms;

namespace sticker
{
    public partial class App : Application
    {
        /// <summary>
        /// Read only by the constructor, so changing it afterwards does not change the paths
        /// already built.
        /// </summary>
        public static bool gProduction = true;

        public static string gSearchImageUrl;

        public static double gWindowWidth;
        public static double gWindowHeight;
        public static double gDensity;
        public static double gNavBarHeight;
        public static double gTopPadding;
        public static double gBottomPadding;
        public static double gCanvasWidth;
        public static double gCanvasHeight;
        public static Assembly gAssembly;

        /// <summary>
        /// Reference layout size in device-independent units; the scale factors divide the real
        /// screen size by these.
        /// </summary>
        public static double gDesignWidth = 375;
        public static double gDesignHeight = 812;
        public static double gScaleWidth;
        public static double gScaleHeight;
        public static double gScale;

        public static FaceBookCustomInterstitialAd gFaceBookCustomInterstitialAd;
        public static sticker.Helpers.ContentFileFunctions contentFileFunctions;
        public static sticker.Helpers.PhotoFunctions photoFunctions;
        public static sticker.Helpers.ServerConnection serverConnection;

        public static StickerPack StickerPackWhatsApp = new StickerPack();
        public static StickerPack StickerPackWhatsAppServer = new StickerPack();
        public static ImageSource DefaultImageSource = ImageSource.FromResource(
            "sticker.Assets.DefaultStickerAdd.png");

        public static string gStickerMasterUrl;
        public static string gStickerImageUrl;

        public static string gFrameMasterUrl;
        public static string gFrameImageUrl;

        /// <summary>
        /// Part of every server folder prefix, so changing it moves all sticker, frame and ad paths
        /// together.
        /// </summary>
        public static string gAppVersion = "v2";
        public static string adUrl;
        public static string gNativeId;
        public static string gInterId;
        public static string gRewardId;

        public static string android_play_store_link = "";
        public static string ios_app_store_link = "";

        public static string publisher = "Norlarel Tech";
        public static string publisher_email = "";
        public static string publisher_website = "";
        public static string privacy_policy_website = "";
        public static string license_agreement_website = "";

        public static int gBannerAdHeight = 50;
        /// <summary>
        /// Kept as a string, not a bool.
        /// </summary>
        public static string gMainBannerId = "false";

        public static string gShowAd = "";
        public static string gShowRewardAd = "";
        public static int gRateCount = 0;
        public static int gAdIntervalCount = 0;

        public static MvvmHelpers.ObservableRangeCollection<StickerPack> gStickerPacksAll =
            new MvvmHelpers.ObservableRangeCollection<StickerPack>();

        public static bool gShowInterstitialAd = false;
        public static string gDocumentsPath;
        public static HttpClient gImageHttpClient;

        /// <summary>
        /// When the environment variable STICKER_SERVER_URL is set, it replaces the hosts of the
        /// app's server, its images and the image search.
        /// </summary>
        public static string gServerUrl;

        public App()
        {
            InitializeComponent();

            SyncfusionLicenseProvider.RegisterLicense(
                    "YOUR_SYNCFUSION_LICENSE_KEY");

            gServerUrl = System.Environment.GetEnvironmentVariable("STICKER_SERVER_URL");

            // With the defaults the prefix is "sticker_xamarin_v2_production"; with gProduction
            // false it ends in "_testing".
            string prefixFolder = "";
            if (gProduction)
            {
                prefixFolder = "sticker_xamarin_" + gAppVersion + "_production";
            }
            else
            {
                prefixFolder = "sticker_xamarin_" + gAppVersion + "_testing";
            }

            // The ad and master paths carry no host, unlike the two image URLs, which get one
            // prepended.
            adUrl = prefixFolder + "/ads/ads.json";

            gStickerMasterUrl = prefixFolder + "/stickerlibrary/StickerMaster.php";
            // The override is joined with no separator, so a STICKER_SERVER_URL value must end
            // with "/" for the prefix to form a valid path.
            gStickerImageUrl = (gServerUrl ?? "http://norlarel.com/") + prefixFolder + "/stickerlibrary/";

            gFrameMasterUrl = prefixFolder + "/framelibrary/FrameMaster.php";
            gFrameImageUrl = (gServerUrl ?? "http://norlarel.com/") + prefixFolder + "/framelibrary/";

            // Width and height come in physical pixels and are divided by Density to get
            // device-independent units.
            var displayInfo = DeviceDisplay.MainDisplayInfo;

            gWindowWidth = displayInfo.Width;
            gWindowHeight = displayInfo.Height;
            gDensity = displayInfo.Density;

            // Example: a 1080x2340 px screen at density 3 gives 360x780 units, so gScaleWidth is
            // 0.96 and gScaleHeight is about 0.961.
            gScaleWidth = gWindowWidth / displayInfo.Density / gDesignWidth;
            gScaleHeight = gWindowHeight / displayInfo.Density / gDesignHeight;

            // The smaller ratio wins, so the scaled design fits both dimensions; in the example
            // gScale is 0.96.
            if (gScaleWidth < gScaleHeight)
            {
                gScale = gScaleWidth;
            }
            else
            {
                gScale = gScaleHeight;
            }

            contentFileFunctions = new sticker.Helpers.ContentFileFunctions();
            photoFunctions = new sticker.Helpers.PhotoFunctions();
            serverConnection = new sticker.Helpers.ServerConnection();
            // One client instance is created here and shared through the static field.
            gImageHttpClient = new HttpClient();

            // Assigned last, so every static field and helper above is already set when MainPage
            // is constructed.
            MainPage = new NavigationPage(new MainPage());
        }

        /// <summary>
        /// Nothing is saved or reloaded on start, sleep or resume; the static state lives only as
        /// long as the process.
        /// </summary>
        protected override void OnStart()
        {
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }
    }
}
