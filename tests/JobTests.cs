using System;
using System.Linq;
using sticker.Views;
using Xunit;

namespace sticker.Tests
{
    /// <summary>
    /// Each job of the app, run on the phone from the app's start as a person runs it.
    /// </summary>
    public class JobTests
    {
        [Fact]
        public void StartShowsTheMainButtonsAndTheBannerOnceTheAdSettingsLoad()
        {
            var phone = TestPhone.Start(out _);
            phone.RunUntil(() => App.gShowAd == "X");

            var screen = phone.Screen();
            Assert.StartsWith("== MainPage ==", screen);
            foreach (var button in new[] { "[Photo]", "[Camera]", "[Blank Board]", "[Frames and Cards]", "[Stickers for WhatsApp]", "banner ad" })
                Assert.Contains(button, screen);
        }

        [Fact]
        public void StickerPacksListTheServerPacksWithTheirImageAddresses()
        {
            var phone = TestPhone.Start(out _);
            phone.Do("tap Stickers for WhatsApp");

            var packs = ((MainStickerPage)phone.Page).bStickerPacksServer;
            var library = Environment.GetEnvironmentVariable("STICKER_SERVER_URL") + "sticker_xamarin_v2_production/stickerlibrary/";
            Assert.Equal(new[] { "S1", "S2" }, packs.Select(p => p.identifier));
            Assert.Equal(library + "Shapes/1/tray.svg", packs[0].tray_image_url);
            Assert.Equal(new[] { library + "Smileys/2/1.png", library + "Smileys/2/2.png", library + "Smileys/2/3.png" }, packs[1].stickers.Select(s => s.image_url));
            Assert.Equal(("S2_tray.png", "S2_3.webp"), (packs[1].tray_image_file, packs[1].stickers[2].image_file));
        }
    }
}
