/*
 * Each test starts the app on a TestPhone and drives it with the same text actions the phone
 * console takes (tap, select, type, touch, allow, pick, answer, back). It then checks the current
 * page, its bound lists, the editor's canvas items, the files under App.gDocumentsPath or the
 * phone's output log. Server data comes from the URL in STICKER_SERVER_URL. Tests that need an
 * unreachable server or different server content replace that variable and restore it in a finally
 * block. The helpers read the saved content file and the saved images' headers, so results are
 * checked against the same sizes and formats the WhatsApp stub demands.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using SkiaSharp;
using sticker.Helpers;
using sticker.Models;
using sticker.Services;
using sticker.Views;
using Xamarin.Forms;
using Xunit;

namespace sticker.Tests
{
    /// <summary>
    /// Each job of the app, run on the phone from the app's start as a person runs it.
    /// </summary>
    public class JobTests
    {
        /// <summary>
        /// Rereads contents.json on every call, so it sees what the app last wrote rather than its
        /// in-memory lists. Index is the pack's position in the file.
        /// </summary>
        static StickerPack SavedPack(int index) =>
            JsonConvert.DeserializeObject<StickerPackJson>(File.ReadAllText(Path.Combine(App.gDocumentsPath, "contents.json"))).StickerPacks[index];

        /// <summary>
        /// SKCodec reads only the header. The expected results follow the WhatsApp stub's rule:
        /// stickers are 512x512 WebP and trays are 96x96 PNG.
        /// </summary>
        static (SKEncodedImageFormat, int, int) ImageAt(string file)
        {
            using (var codec = SKCodec.Create(Path.Combine(App.gDocumentsPath, file)))
                return (codec.EncodedFormat, codec.Info.Width, codec.Info.Height);
        }

        /// <summary>
        /// Ends on a new own pack named Cats. As the first own pack it gets identifier 1, so its
        /// files are named 1_n.webp and 1_tray.png.
        /// </summary>
        static Phone NewPack(out StringWriter output) =>
            TestPhone.Start(out output).Run("tap Stickers for WhatsApp", "tap Make Own Stickers", "tap Create New Sticker Pack", "type EntryStickerPackName Cats", "tap Create");

        /// <summary>
        /// Opens a blank board and hands back both the editor page and the phone, so callers can
        /// keep acting on the same editor.
        /// </summary>
        static EditSticker Editor(out Phone phone)
        {
            phone = TestPhone.Start().Run("tap Blank Board");
            return (EditSticker)phone.Page;
        }

        [Fact]
        public void StartShowsTheMainButtonsAndTheBannerOnceTheAdSettingsLoad()
        {
            var phone = TestPhone.Start();
            // The banner is only checked once gShowAd shows that the ad settings have arrived from
            // the server.
            phone.RunUntil(() => App.gShowAd == "X");

            var screen = phone.Screen();
            Assert.StartsWith("== MainPage ==", screen);
            foreach (var button in new[] { "[Photo]", "[Camera]", "[Blank Board]", "[Frames and Cards]", "[Stickers for WhatsApp]", "banner ad" })
                Assert.Contains(button, screen);
            Assert.Equal(48 * 3, App.gNavBarHeight);
            // The content view starts right below the status bar: no title bar.
            Assert.Equal(0, new sticker.Droid.Services.NavigationAndStatusBar_Android().GetTitleBarHeight());
        }

        [Fact]
        public void PhotoOpensTheEditorOnThePickedPhoto()
        {
            // The picked photo is 800x500.
            var phone = TestPhone.Start().Run("tap Photo", "allow", "pick " + TestPhone.Image(800, 500));

            var photo = Assert.IsType<EditSticker>(phone.Page).CanvasItems[0];
            // The photo is scaled to the canvas width while keeping its aspect ratio: 500 * 900 /
            // 800 = 562.5, which is stored as 562.
            Assert.Equal(("bitmap", 900, 562), (photo.type, photo.bitmap.Width, photo.bitmap.Height));
            // The photo is centred vertically on the 1476-high canvas: (1476 - 562) / 2 = 457.
            Assert.Equal(new SKPoint(0, 457), photo.matrix.MapPoint(0, 0));
        }

        [Fact]
        public void PhotoRefusedOrCancelledStaysOnTheMainPage()
        {
            var phone = TestPhone.Start().Run("tap Photo", "deny");
            Assert.Contains("alert 'Photos Permission'", phone.Screen());

            // Dismissing the alert, then allowing and cancelling the pick, must leave the main
            // page in place.
            phone.Run("answer Maybe Later", "tap Photo", "allow", "cancel");
            Assert.IsType<MainPage>(phone.Page);
        }

        [Fact]
        public void CameraOpensTheEditorOnTheShot()
        {
            var phone = TestPhone.Start().Run("tap Camera", "allow", "pick " + TestPhone.Image(600, 800));

            Assert.Equal("bitmap", Assert.IsType<EditSticker>(phone.Page).CanvasItems[0].type);
        }

        [Fact]
        public void BlankBoardOpensTheEditorOnAWhiteBoardTheSizeOfTheCanvas()
        {
            var editor = Editor(out _);

            Assert.Equal("default", Assert.Single(editor.CanvasItems).type);
            // The board matches the canvas, 900 wide and as high as gCanvasHeight.
            Assert.Equal((900, 1476), (editor.desiredSize.Width, editor.desiredSize.Height));
            Assert.Equal(1476, App.gCanvasHeight);
        }

        [Fact]
        public void FramesListTheServerFramesAndOpenTheEditorOnThePickedOne()
        {
            var phone = TestPhone.Start().Run("tap Frames and Cards");
            // Two frames a group make one row of the grid.
            Assert.Equal(new[] { ("Borders", 100.0), ("Cards", 100.0) }, ((FramesLibrary)phone.Page).bEmojiGroup.Select(g => (g.groupname, g.listHeight)));

            phone.Run("select listView 1 0");
            var frame = Assert.IsType<EditSticker>(phone.Page).CanvasItems[0];
            var shown = frame.matrix.MapRect(frame.rect);
            // Left equal to 900 - Right and Top equal to 1476 - Bottom mean equal margins on each
            // axis, so the frame is centred. The next line checks that it also fits inside the
            // canvas.
            Assert.Equal(("svg", 900 - shown.Right, 1476 - shown.Bottom), (frame.type, shown.Left, shown.Top));
            Assert.True(shown.Left >= 0 && shown.Top >= 0);
        }

        [Fact]
        public void StickerPacksListTheServerPacksWithTheirImagesAndTheOwnPacksOfTheContentFile()
        {
            var data = Directory.CreateTempSubdirectory().FullName;
            // A fresh data folder holds one own pack and one pack that is not own, so both lists
            // can be told apart.
            File.WriteAllText(Path.Combine(data, "contents.json"), JsonConvert.SerializeObject(new StickerPackJson
            {
                StickerPacks = new MvvmHelpers.ObservableRangeCollection<StickerPack> { new StickerPack { identifier = "7", name = "Mine", isOwnStickerPack = true }, new StickerPack { identifier = "S1", name = "Shapes" } }
            }));
            var phone = Phone.Start(data, new StringWriter()).Run("tap Stickers for WhatsApp");

            var page = (MainStickerPage)phone.Page;
            var library = Environment.GetEnvironmentVariable("STICKER_SERVER_URL") + "sticker_xamarin_v2_production/stickerlibrary/";
            // The server list comes from the server catalogue alone. The next assertions show that
            // its URLs use each pack's newest version folder and that its local file names are
            // built as identifier_tray.png and identifier_n.webp.
            Assert.Equal(new[] { "S1", "S2" }, page.bStickerPacksServer.Select(p => p.identifier));
            Assert.Equal(library + "Shapes/1/tray.svg", page.bStickerPacksServer[0].tray_image_url);
            Assert.Equal(new[] { library + "Smileys/2/1.png", library + "Smileys/2/2.png", library + "Smileys/2/3.png" }, page.bStickerPacksServer[1].stickers.Select(s => s.image_url));
            Assert.Equal(("S2_tray.png", "S2_3.webp"), (page.bStickerPacksServer[1].tray_image_file, page.bStickerPacksServer[1].stickers[2].image_file));
            // Only the pack marked isOwnStickerPack reaches the own list, and S1 from the file
            // does not.
            Assert.Equal("Mine", Assert.Single(page.bStickerPacksOwn).name);
        }

        [Fact]
        public void UnreachableServerLeavesTheListsEmpty()
        {
            var server = Environment.GetEnvironmentVariable("STICKER_SERVER_URL");
            // Nothing is expected to answer on port 1. The finally block puts the shared variable
            // back so later tests reach the real server again.
            Environment.SetEnvironmentVariable("STICKER_SERVER_URL", "http://127.0.0.1:1/");
            try
            {
                var phone = TestPhone.Start().Run("tap Stickers for WhatsApp");
                Assert.Empty(((MainStickerPage)phone.Page).bStickerPacksServer);
            }
            finally
            {
                Environment.SetEnvironmentVariable("STICKER_SERVER_URL", server);
            }
        }

        [Fact]
        public void NewOwnPackNeedsANameAndTakesTheIdentifierAfterTheLastPacks()
        {
            var phone = TestPhone.Start().Run("tap Stickers for WhatsApp", "tap Make Own Stickers", "tap Create New Sticker Pack", "tap Create");
            // Create with an empty name is refused with an alert, and no pack is made.
            Assert.Contains("Enter the Sticker Pack Name", phone.Screen());

            phone.Run("answer OK", "type EntryStickerPackName Cats", "tap Create");
            var pack = Assert.IsType<EditStickerPack>(phone.Page).bEditStickerPack;
            // The first pack gets identifier 1 and twelve sticker slots, named 1_1.webp through
            // 1_12.webp, plus 1_tray.png.
            Assert.Equal(("1", 12, "1_12.webp", "1_tray.png"), (pack.identifier, pack.stickers.Count, pack.stickers[11].image_file, pack.tray_image_file));

            phone.Run("back", "tap Create New Sticker Pack", "type EntryStickerPackName Dogs", "tap Create");
            Assert.Equal("2", ((EditStickerPack)phone.Page).bEditStickerPack.identifier);
            // Packs are saved in creation order, so index 0 is Cats and index 1 is Dogs.
            Assert.Equal(("Cats", "Dogs"), (SavedPack(0).name, SavedPack(1).name));
        }

        [Fact]
        public void OwnPackIsRenamedWhenTheNameIsLeftAndDeletedWithItsFiles()
        {
            // Creates Cats (identifier 1) and Dogs, opens Cats, saves a blank board into its first
            // slot, then types Kittens into the pack name field.
            var phone = NewPack(out _).Run("back", "tap Create New Sticker Pack", "type EntryStickerPackName Dogs", "tap Create", "back",
                "select listView 0", "select listView 0", "tap Blank Board", "tap Save", "type EntryPackName Kittens");
            Assert.Equal(("Kittens", "Dogs"), (SavedPack(0).name, SavedPack(1).name));
            Assert.True(File.Exists(Path.Combine(App.gDocumentsPath, "1_1.webp")));

            // Deleting Cats after the confirmation removes it from the page list, from
            // contents.json and from the disk.
            phone.Run("tap icon:f2ed", "answer Yes");
            Assert.Equal("Dogs", Assert.Single(Assert.IsType<MainStickerPage>(phone.Page).bStickerPacksOwn).name);
            Assert.Equal("Dogs", Assert.Single(JsonConvert.DeserializeObject<StickerPackJson>(File.ReadAllText(Path.Combine(App.gDocumentsPath, "contents.json"))).StickerPacks).name);
            Assert.False(File.Exists(Path.Combine(App.gDocumentsPath, "1_1.webp")));
        }

        [Fact]
        public void PackStickersAndTrayAreFilledFromTheEditorAndTheLibrary()
        {
            // Slot 0 is saved as 1_1.webp, because file numbers are one more than the list index.
            var phone = NewPack(out _).Run("select listView 0", "tap Blank Board", "tap Save");
            Assert.IsType<EditStickerPack>(phone.Page);
            Assert.Equal((SKEncodedImageFormat.Webp, 512, 512), ImageAt("1_1.webp"));

            // Cancelling the tray choice writes no tray. Slot 5 then becomes 1_6.webp.
            phone.Run("tap trayimage", "tap Cancel", "select listView 5", "tap Blank Board", "tap Save");
            Assert.Equal((SKEncodedImageFormat.Webp, 512, 512), ImageAt("1_6.webp"));
            Assert.False(File.Exists(Path.Combine(App.gDocumentsPath, "1_tray.png")));

            phone.Run("tap trayimage", "tap Blank Board", "tap Save");
            Assert.Equal((SKEncodedImageFormat.Png, 96, 96), ImageAt("1_tray.png"));

            // Slots 1 and 2 are filled from library picks. Those images are converted to the same
            // 512x512 WebP as editor saves.
            phone.Run("select listView 1", "tap Stickers Library", "select listView 0 0", "select listView 2", "tap Stickers Library", "select listView 2 1");
            Assert.Equal((SKEncodedImageFormat.Webp, 512, 512), ImageAt("1_2.webp"));
            Assert.Equal((SKEncodedImageFormat.Webp, 512, 512), ImageAt("1_3.webp"));
        }

        [Fact]
        public void AddToWhatsAppConvertsTheServerPackMarksItAddedAndWhatsAppTakesIt()
        {
            // Adds S1, goes back, then adds S2, each through the same icon on the pack page.
            TestPhone.Start(out var output).Run("tap Stickers for WhatsApp", "select listViewStickersServer 0", "tap icon:f14d", "back", "select listViewStickersServer 1", "tap icon:f14d");

            Assert.Equal((SKEncodedImageFormat.Png, 96, 96), ImageAt("S1_tray.png"));
            Assert.Equal((SKEncodedImageFormat.Webp, 512, 512), ImageAt("S1_3.webp"));
            Assert.Equal((SKEncodedImageFormat.Png, 96, 96), ImageAt("S2_tray.png"));
            Assert.Equal((SKEncodedImageFormat.Webp, 512, 512), ImageAt("S2_1.webp"));
            // Both packs are saved with alreadyAdded set once WhatsApp has taken them.
            Assert.True(SavedPack(0).alreadyAdded && SavedPack(1).alreadyAdded);
            // Splitting on the message and subtracting one counts its occurrences, so the count
            // must be two, one for each pack.
            Assert.Equal(2, output.ToString().Split("WhatsApp: sticker pack added").Length - 1);
        }

        [Fact]
        public void DiscoverSomethingNewShowsTheInterstitialAd()
        {
            NewPack(out var output).Run("select listView 0", "tap Discover something new (Ad)");

            Assert.Contains("Interstitial ad shown (test ad", output.ToString());
        }

        [Fact]
        public void LibraryAdGroupsFollowThe1st4th8th12thAnd16thGroupsOnlyWhenAdsAreOn()
        {
            var server = Environment.GetEnvironmentVariable("STICKER_SERVER_URL");
            // The same checks run once with ads on ("X") and once with ads off ("N"), each against
            // its own server and data folder.
            foreach (var showAd in new[] { "X", "N" })
            {
                var data = Directory.CreateTempSubdirectory().FullName;
                var folder = Path.Combine(data, "sticker_xamarin_v2_production");
                Directory.CreateDirectory(Path.Combine(folder, "ads"));
                File.WriteAllText(Path.Combine(folder, "ads", "ads.json"), JsonConvert.SerializeObject(new Ads { Showad = showAd, RateCount = "1", AdIntervalCount = "1", AndroidFacebookMainBannerid = "banner" }));
                for (int i = 1; i <= 17; i++)
                {
                    // Two-digit names such as G01 keep the catalogue's ordinal folder sort in
                    // numeric order; G10 would otherwise sort before G2.
                    var set = Directory.CreateDirectory(Path.Combine(folder, "stickerlibrary", "G" + i.ToString("00"), "1")).FullName;
                    File.Copy(TestPhone.Image(10, 10), Path.Combine(set, "1.png"));
                }
                // Port 0 takes a free port, and Address reports the port actually taken to the
                // app.
                var app = StickerServer.Start("http://127.0.0.1:0/", data);
                Environment.SetEnvironmentVariable("STICKER_SERVER_URL", StickerServer.Address(app));
                try
                {
                    var phone = TestPhone.Start().Run("tap Blank Board", "tap Add", "tap Stickers");
                    var library = (EmojisStickersLibrary)phone.Page;
                    var groups = library.bEmojiGroup.Select(g => g.groupname).ToList();
                    Assert.All(library.bEmojiGroup.Where(g => g.groupname != "Ad"), g => Assert.Equal(100, g.listHeight));
                    // For each "Ad" entry, this takes the name of the group just before it.
                    var ads = Enumerable.Range(0, groups.Count).Where(i => groups[i] == "Ad").Select(i => groups[i - 1]);
                    Assert.Equal(showAd == "X" ? new[] { "G01", "G04", "G08", "G12", "G16" } : new string[0], ads);
                    // With ads off, the main banner id reads "false" instead of the id taken from
                    // ads.json.
                    Assert.Equal(showAd == "X" ? "banner" : "false", App.gMainBannerId);
                }
                finally
                {
                    Environment.SetEnvironmentVariable("STICKER_SERVER_URL", server);
                    // Stopping the server here frees it before the next loop pass starts another
                    // one.
                    Task.Run(() => app.StopAsync()).Wait();
                }
            }
        }

        [Fact]
        public void EditorAddsStickersQuotesAndSearchedImages()
        {
            var editor = Editor(out var phone);
            phone.Run("tap Add", "tap Frames");
            // The frames chosen from the editor keep the same 100-high rows as the ad-free groups.
            Assert.Equal(new[] { 100.0, 100.0 }, ((EmojisStickersLibrary)phone.Page).bEmojiGroup.Where(g => g.groupname != "Ad").Select(g => g.listHeight));

            phone.Run("back", "tap Add", "tap Stickers", "select listView 0 0", "tap Add", "tap Quotes");
            var quote = ((DialoguesLibrary)phone.Page).bDialogues[0].dialogue;
            phone.Run("select 0", "tap Add", "tap Search", "tap Search");
            // Searching with an empty entry is refused with an alert.
            Assert.Contains("Enter the search text", phone.Screen());

            // A search with no results answers with no items: the page is no longer busy.
            phone.Run("answer OK", "type SearchEntry zebra", "tap Search");
            Assert.False(((SearchImagesPage)phone.Page).bIsBusy);

            phone.Run("type SearchEntry cat", "tap Search", "select listView 0");
            // The expected items, in order, are the board, the library sticker, the quote and the
            // picked search image.
            Assert.Equal(new[] { "default", "svg", "text", "bitmap" }, editor.CanvasItems.Select(i => i.type));
            // The quote reaches the canvas converted by FontConverter.UnicodeToTab, not as listed.
            Assert.Equal(FontConverter.UnicodeToTab(quote), editor.CanvasItems[2].text);
            // The item added last is the one left selected.
            Assert.Equal(3, editor.mClickedCanvasItemIndex);
        }

        [Fact]
        public void EditorItemsAreSelectedMovedScaledRotatedAndDeletedByTouch()
        {
            var editor = Editor(out var phone);
            phone.Run("tap Add", "tap Stickers", "select listView 0 0", "touch pressed 10,10", "touch released 10,10");
            // The press at 10,10 misses the sticker, so the board, item 0, is selected.
            Assert.Equal(0, editor.mClickedCanvasItemIndex);

            // The sticker lies centred at 200,488 to 700,988; its centre dragged to 480,660 puts it at 230,410.
            phone.Run("touch pressed 450,738", "touch moved 480,660", "touch released 480,660");
            var sticker = editor.CanvasItems[1];
            Assert.Equal((1, new SKPoint(230, 410)), (editor.mClickedCanvasItemIndex, sticker.matrix.MapPoint(0, 0)));

            // 230,910 is the moved sticker's bottom-left corner. Dragging it to 105,1035 takes it
            // from 250√2 to 375√2 away from the centre 480,660, 1.5 times farther, and the test
            // expects 100 item units to span 750 on the screen.
            phone.Run("touch pressed 230,910", "touch moved 105,1035", "touch released 105,1035");
            Assert.Equal(750, sticker.matrix.MapPoint(100, 0).X - sticker.matrix.MapPoint(0, 0).X, 3);

            // At the new size the sticker spans 105..855 and 285..1035. Its bottom-right corner
            // 855,1035 is moved to the bottom-left 105,1035, which is a quarter turn around the
            // centre 480,660.
            phone.Run("touch pressed 855,1035", "touch moved 105,1035", "touch released 105,1035");
            Assert.Equal(90, sticker.angle, 3);

            // The point is where the item's origin now lands after the rotation. Tapping there
            // removes the sticker.
            var delete = sticker.matrix.MapPoint(0, 0);
            phone.Run("touch pressed " + delete.X + "," + delete.Y, "touch released " + delete.X + "," + delete.Y);
            Assert.Single(editor.CanvasItems);
        }

        [Fact]
        public void DeleteNeverRemovesTheBaseItemAndResetKeepsIt()
        {
            var editor = Editor(out var phone);
            var board = editor.CanvasItems[0];
            phone.Run("tap Delete");
            // Delete with only the board present keeps the very same board object.
            Assert.Same(board, Assert.Single(editor.CanvasItems));

            phone.Run("tap Add", "tap Quotes", "select 0", "tap Add", "tap Quotes", "select 1", "tap Reset");
            // Reset drops both quotes and keeps the original board instance, not a copy.
            Assert.Same(board, Assert.Single(editor.CanvasItems));
        }

        [Fact]
        public void TextIsTypedThenTakesTheFontAndColourPicked()
        {
            var editor = Editor(out var phone);
            phone.Run("tap Add", "tap Stickers", "select listView 0 0", "tap Text", "tap Edit Text", "type EntryText Hello");
            var text = editor.CanvasItems[2];
            // The text is item 2 because the sticker was added first. New text starts in
            // Quicksand.
            Assert.Equal(("text", "Hello", "Quicksand"), (text.type, text.text, text.paint.Typeface?.FamilyName));

            // The sticker, selected, takes no text paint; the text, selected again, takes the font and colour.
            phone.Run("touch pressed 250,520", "touch released 250,520", "tap Font", "select fontsview 2", "touch pressed 450,850", "touch released 450,850",
                "tap Text Color", "select colorsview 3", "type EntryText Bye");
            Assert.Null(editor.CanvasItems[1].paint);
            // Colour index 3 gives Red here, as it does for the drawing colours.
            Assert.Equal(("Bye", SKColors.Red, "Quicksand"), (text.text, text.paint.Color, text.paint.Typeface.FamilyName));
        }

        [Fact]
        public void HandDrawnStrokesBecomeItemsInTheLineSizeAndClearDropsUnsavedOnes()
        {
            var editor = Editor(out var phone);
            phone.Run("tap Draw", "tap Line Size", "slide LineSize 20", "tap Line Color", "select colorsview 4", "touch pressed 100,100", "touch moved 300,300", "touch released 300,300",
                "tap Line Size", "slide LineSize 30", "tap Line Color", "select colorsview 3", "touch pressed 400,400", "touch moved 500,500", "touch released 500,500", "tap Draw Done");
            var strokes = editor.CanvasItems.Skip(1).Select(i => (i.type, i.paint.StrokeWidth, i.paint.Color, i.matrix.TransX));
            // Each stroke's TransX equals the x of its first press, 100 and 400. Colour index 4
            // gives Black.
            Assert.Equal(new[] { ("path", 20f, SKColors.Black, 100f), ("path", 30f, SKColors.Red, 400f) }, strokes);

            phone.Run("tap Draw", "touch pressed 100,100", "touch released 300,300", "tap Clear", "tap Draw Done");
            // A press and release without any move, then Clear, adds no stroke, so the count stays
            // at three.
            Assert.Equal(3, editor.CanvasItems.Count);
        }

        [Fact]
        public void RectangleAndFreeHandCropsReplaceTheBaseItem()
        {
            var editor = Editor(out var phone);
            phone.Run("tap Add", "tap Stickers", "select listView 0 0", "tap Crop", "tap Rectangle", "touch pressed 0,0", "touch moved 300,200", "touch released 300,200", "tap Crop Done");
            var cropped = Assert.Single(editor.CanvasItems);
            // The rectangle crop replaces every item with one bitmap and selects it.
            Assert.Equal(("bitmap", 694, 1476, 0), (cropped.type, cropped.bitmap.Width, cropped.bitmap.Height, editor.mClickedCanvasItemIndex));
            Assert.DoesNotContain(SKColors.Yellow, cropped.bitmap.Pixels);

            phone.Run("tap Crop", "touch pressed 100,100", "touch moved 400,100", "touch moved 400,400", "touch released 100,400", "tap Crop Done");
            // A free-hand crop of the cropped result replaces the base item again with a new
            // object.
            Assert.NotSame(cropped, Assert.Single(editor.CanvasItems));
            Assert.Equal((900, 288f), (editor.CanvasItems[0].bitmap.Width, editor.CanvasItems[0].matrix.TransY));
        }

        [Fact]
        public void SaveSharesThePictureAndLeavingGoesThroughTheConfirmation()
        {
            // Saving needs the permission that "allow" grants. The share sheet is then logged.
            var phone = TestPhone.Start(out var output).Run("tap Blank Board", "tap Add", "tap Stickers", "select listView 0 0", "tap Save", "allow");
            Assert.Contains("Share sheet 'Sharing': image/* file://", output.ToString());
            using (var shared = SKBitmap.Decode(Path.Combine(Android.OS.Environment.ExternalStorageDirectory, "Temp", "tempfile.jpg")))
                Assert.DoesNotContain(shared.Pixels, p => p.Red > 200 && p.Green > 200 && p.Blue < 100);

            phone.Run("back");
            // Leaving the editor goes through the confirmation page. No stays in the editor, and
            // Yes returns to the main page.
            Assert.IsType<EditStickerConfirmation>(phone.Page);
            Assert.Contains("native ad (test ad)", phone.Screen());
            phone.Run("tap No");
            Assert.IsType<EditSticker>(phone.Page);
            phone.Run("back", "tap Yes");
            Assert.IsType<MainPage>(phone.Page);
        }

        [Fact]
        public void RegisteredServicesTheSharedCodeDoesNotAskForWorkWhenCalled()
        {
            var phone = TestPhone.Start(out var output);
            DependencyService.Get<RateTheApp>().Rate("any");
            var picked = DependencyService.Get<PhotoLibrary>().PickPhotoAsync();
            phone.Run("pick " + TestPhone.Image(10, 10));
            // The pick task finishes only after the pick action, so the phone runs until the task
            // completes.
            phone.RunUntil(() => picked.IsCompleted);

            // Rate is checked by the market address it logs.
            Assert.Contains("Opens market://details?id=com.norlarel.photo.sticker", output.ToString());
            Assert.NotNull(picked.Result);
        }
    }
}
