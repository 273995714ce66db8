/*
 * Tests shared app rules against a fresh documents folder: the content file's save-and-load round
 * trip, bitmap resizing, tray and sticker file formats, font conversion, and resolving image names
 * to files. The constructor points the global documents path at a new temporary folder before each
 * test. The Encode helper supplies encoded image bytes for the resize cases.
 */
using System.IO;
using MvvmHelpers;
using SkiaSharp;
using sticker;
using sticker.Converters;
using sticker.Helpers;
using sticker.Models;
using Xamarin.Forms;
using Xunit;

namespace sticker.Tests
{
    public class SharedRulesTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so each test starts with its own empty
        /// documents folder.
        /// </summary>
        public SharedRulesTests()
        {
            App.gDocumentsPath = Directory.CreateTempSubdirectory().FullName;
        }

        [Fact]
        public void ContentsJsonRoundTripKeepsPacksAndStickers()
        {
            var files = new ContentFileFunctions();
            // The folder is new, so reading before any write must give no packs.
            Assert.Empty(files.ReadContentFile());

            App.gStickerPacksAll = new ObservableRangeCollection<StickerPack>
            {
                new StickerPack
                {
                    identifier = "3", name = "Cats", tray_image_file = "3_tray.png", alreadyAdded = true, isOwnStickerPack = true,
                    stickers = new ObservableRangeCollection<Sticker> { new Sticker { image_file = "3_1.webp", emojis = new() { "A", "B" } } }
                }
            };
            // Writes the global pack collection to disk, so the following read checks what was
            // stored rather than the objects in memory.
            files.UpdateContentFile();

            var pack = Assert.Single(files.ReadContentFile());
            Assert.Equal(("3", "Cats", "3_tray.png", true, true), (pack.identifier, pack.name, pack.tray_image_file, pack.alreadyAdded, pack.isOwnStickerPack));
            var sticker = Assert.Single(pack.stickers);
            Assert.Equal("3_1.webp", sticker.image_file);
            Assert.Equal(new[] { "A", "B" }, sticker.emojis);
        }

        /// <summary>
        /// In the first row, 1600/1476 ≈ 1.08 and 1000/900 ≈ 1.11, so height fits to 900 and width
        /// becomes 1600×900/1000 = 1440. In the second row, 700/1476 ≈ 0.47 beats 400/900 ≈ 0.44,
        /// so height grows to 1476 and width becomes 400×1476/700 ≈ 843.
        /// </summary>
        [Theory]
        [InlineData(1600, 1000, 1476, 900, 1440, 900)]
        [InlineData(400, 700, 900, 1476, 843, 1476)]
        public void ResizeFitsTheSideWhoseRatioToTheBoxIsLarger(int width, int height, int boxWidth, int boxHeight, int expectedWidth, int expectedHeight)
        {
            var bitmap = ImageFunctions.getReSizedBitmap(boxWidth, boxHeight, Encode(width, height, SKEncodedImageFormat.Png));

            Assert.Equal((expectedWidth, expectedHeight), (bitmap.Width, bitmap.Height));
        }

        [Fact]
        public void SavedTrayIsPngAndStickerIsWebp()
        {
            var bitmap = new SKBitmap(96, 96);
            ImageFunctions.saveFile(bitmap, "tray.png", true);
            ImageFunctions.saveFile(bitmap, "sticker.webp");

            // SKCodec reads the format from the file's contents, not from its name.
            Assert.Equal(SKEncodedImageFormat.Png, SKCodec.Create(Path.Combine(App.gDocumentsPath, "tray.png")).EncodedFormat);
            Assert.Equal(SKEncodedImageFormat.Webp, SKCodec.Create(Path.Combine(App.gDocumentsPath, "sticker.webp")).EncodedFormat);
        }

        [Fact]
        public void FontConverterPutsPrefixVowelSignsBeforeTheConsonant()
        {
            Assert.Equal("«è£ ªè£ è¢ ok", FontConverter.UnicodeToTab("கோ கொ க் ok"));
        }

        [Fact]
        public void FontConverterGivesEachLongVowelSyllableItsOwnGlyph()
        {
            Assert.Equal("ó¦ ó£ Å õ Ç É", FontConverter.UnicodeToTab("ரீ ரா சூ வ டூ தூ"));
        }

        [Fact]
        public void ImageNameStartingWithHButNotHttpIsADocumentsFile()
        {
            var file = Path.Combine(App.gDocumentsPath, "heart.png");
            // A one-byte file is enough to create the file that the converter's result points to.
            File.WriteAllBytes(file, new byte[1]);

            Assert.Equal(file, Assert.IsType<FileImageSource>(new ImageConvertor().Convert("heart.png", null, null, null)).File);
        }

        static byte[] Encode(int width, int height, SKEncodedImageFormat format)
        {
            using var bitmap = new SKBitmap(width, height);
            // Encodes a blank bitmap at quality 100 in the given format.
            return SKImage.FromBitmap(bitmap).Encode(format, 100).ToArray();
        }
    }
}
