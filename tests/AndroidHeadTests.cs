/*
 * Tests the app's Android layer directly: the sticker content provider that WhatsApp queries, the
 * tap effect set through Commands.SetTap, and the service that hands the enable-sticker-pack
 * intent on. The first test writes contents.json with one added and one not-added pack into a
 * temporary folder, points XDG_CONFIG_HOME at it, then creates and attaches a
 * StickerContentProvider and checks its queries, MIME types and asset files. The other two start a
 * TestPhone first, then drive a view or a service and inspect what reached the Android side.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Android.Content;
using MvvmHelpers;
using Newtonsoft.Json;
using sticker.Droid;
using sticker.Models;
using Xunit;

namespace sticker.Tests
{
    public class AndroidHeadTests
    {
        /// <summary>
        /// Every URI the tests build and every expected MIME type embeds this authority, and the
        /// enable intent must carry the same value as its sticker_pack_authority extra.
        /// </summary>
        const string Authority = "com.norlarel.photo.sticker.stickercontentprovider";

        static Android.Net.Uri Uri(string path) => Android.Net.Uri.Parse("content://" + Authority + "/" + path);

        /// <summary>
        /// Reads from the cursor's current position to its end, one array per row with the columns
        /// in the order given. This consumes the cursor, so each query result is read only once,
        /// and an empty cursor gives an empty list, which Assert.Empty relies on.
        /// </summary>
        static List<string[]> Rows(Android.Database.ICursor cursor, params string[] columns)
        {
            var rows = new List<string[]>();
            while (cursor.MoveToNext())
                rows.Add(Array.ConvertAll(columns, c => cursor.GetString(cursor.GetColumnIndex(c))));
            return rows;
        }

        [Fact]
        public void ContentProviderAnswersWhatsAppForAddedPacksOnly()
        {
            var data = Directory.CreateTempSubdirectory().FullName;
            // The content file and the tray files are all written into this folder before the
            // provider is created and attached.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", data);
            // Each pack has two stickers, one with emojis A and B and one with none, so the emoji
            // column is checked both joined ("A,B") and empty.
            StickerPack Pack(string id, bool added) => new StickerPack
            {
                identifier = id, name = "Pack " + id, publisher = "P", tray_image_file = id + "_tray.png", alreadyAdded = added,
                stickers = new ObservableRangeCollection<Sticker>
                {
                    new Sticker { image_file = id + "_1.webp", emojis = new List<string> { "A", "B" } },
                    new Sticker { image_file = id + "_2.webp", emojis = new List<string>() }
                }
            };
            File.WriteAllText(Path.Combine(data, "contents.json"), JsonConvert.SerializeObject(new StickerPackJson { StickerPacks = new ObservableRangeCollection<StickerPack> { Pack("1", true), Pack("2", false) } }));
            // Both trays exist on disk, so pack 2's refusals below come from its not being added
            // rather than from a missing file. No sticker .webp file is written.
            File.WriteAllBytes(Path.Combine(data, "1_tray.png"), new byte[] { 1, 2, 3 });
            File.WriteAllBytes(Path.Combine(data, "2_tray.png"), new byte[] { 4 });
            var provider = new StickerContentProvider();
            provider.AttachInfo(new Context());

            // Only pack 1, the added one, is listed.
            Assert.Equal(new[] { new[] { "1", "Pack 1", "1_tray.png" } }, Rows(provider.Query(Uri("metadata"), null, null, null, null), "sticker_pack_identifier", "sticker_pack_name", "sticker_pack_icon"));
            Assert.Single(Rows(provider.Query(Uri("metadata/1"), null, null, null, null), "sticker_pack_identifier"));
            Assert.Empty(Rows(provider.Query(Uri("metadata/2"), null, null, null, null), "sticker_pack_identifier"));
            Assert.Equal(new[] { new[] { "1_1.webp", "A,B" }, new[] { "1_2.webp", "" } }, Rows(provider.Query(Uri("stickers/1"), null, null, null, null), "sticker_file_name", "sticker_emoji"));
            // A path the provider does not know throws Java's IllegalArgumentException rather than
            // returning an empty cursor.
            Assert.Throws<Java.Lang.IllegalArgumentException>(() => provider.Query(Uri("other"), null, null, null, null));

            // Collections get a dir type and a single pack gets an item type, while assets are
            // typed by their extension.
            Assert.Equal("vnd.android.cursor.dir/vnd." + Authority + ".metadata", provider.GetType(Uri("metadata")));
            Assert.Equal("vnd.android.cursor.item/vnd." + Authority + ".metadata", provider.GetType(Uri("metadata/1")));
            Assert.Equal("vnd.android.cursor.dir/vnd." + Authority + ".stickers", provider.GetType(Uri("stickers/1")));
            Assert.Equal("image/png", provider.GetType(Uri("stickers_asset/1/1_tray.png")));
            Assert.Equal("image/webp", provider.GetType(Uri("stickers_asset/1/1_2.webp")));
            // Pack 2's asset is refused with the same exception, even though its tray file exists.
            Assert.Throws<Java.Lang.IllegalArgumentException>(() => provider.GetType(Uri("stickers_asset/2/2_tray.png")));

            // The stream holds exactly the three bytes written for pack 1's tray.
            using (var tray = provider.OpenAssetFile(Uri("stickers_asset/1/1_tray.png"), "r").CreateInputStream())
                Assert.Equal(3, tray.Length);
            // This sticker belongs to an added pack, but its file was never written, so the
            // provider answers null.
            Assert.Null(provider.OpenAssetFile(Uri("stickers_asset/1/1_1.webp"), "r"));
            Assert.Null(provider.OpenAssetFile(Uri("stickers_asset/2/2_tray.png"), "r"));
        }

        [Fact]
        public void TapEffectRunsOnlyACommandThatCanExecute()
        {
            var phone = TestPhone.Start();
            var runs = new List<string>();
            // Each label gets its tap command through SetTap, and the command's CanExecute is
            // fixed per label. Runs records the names of the commands that actually executed.
            Xamarin.Forms.View Tappable(string name, bool canExecute)
            {
                var label = new Xamarin.Forms.Label { Text = name };
                sticker.Services.Commands.SetTap(label, new Xamarin.Forms.Command(() => runs.Add(name), () => canExecute));
                return label;
            }
            var labels = new Xamarin.Forms.StackLayout { Children = { Tappable("refused", false), Tappable("taken", true) } };
            Xamarin.Forms.Application.Current.MainPage.Navigation.PushModalAsync(new Xamarin.Forms.ContentPage { Content = labels });
            phone.Run();

            foreach (var label in labels.Children)
            {
                var view = phone.Platform.GetRenderer(label).ViewGroup;
                // Both labels get the same Down then Up at one pixel inside their top-left corner,
                // so only CanExecute separates the two outcomes.
                view.DispatchTouchEvent(Android.Views.MotionEvent.Obtain(0, 0, Android.Views.MotionEventActions.Down, view.Left + 1, view.Top + 1, 0));
                view.DispatchTouchEvent(Android.Views.MotionEvent.Obtain(0, 0, Android.Views.MotionEventActions.Up, view.Left + 1, view.Top + 1, 0));
            }
            phone.Run(600);
            Assert.Equal(new[] { "taken" }, runs);
        }

        [Fact]
        public void AddToWhatsAppHandsTheEnableIntentToWhatsApp()
        {
            TestPhone.Start(out _);
            (Intent intent, int code) started = default;
            // Instead of starting an activity, the device delegate captures the intent and the
            // request code it is given.
            Context.Device = (context, intent, code) => started = (intent, code);

            Xamarin.Forms.DependencyService.Get<sticker.Services.AddStickersToWhatsapp>().AddStickers("S1", "Shapes");

            // The intent expected is the enable action, addressed to the com.whatsapp package with
            // request code 200.
            Assert.Equal(("com.whatsapp.intent.action.ENABLE_STICKER_PACK", "com.whatsapp", 200), (started.intent.Action, started.intent.Package, started.code));
            Assert.Equal(("S1", Authority, "Shapes"), (started.intent.GetStringExtra("sticker_pack_id"), started.intent.GetStringExtra("sticker_pack_authority"), started.intent.GetStringExtra("sticker_pack_name")));
        }
    }
}
