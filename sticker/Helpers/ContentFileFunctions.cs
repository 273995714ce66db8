/*
 * Loads and saves the list of sticker packs as contents.json in the app documents folder. Reading
 * turns the file into a new observable collection, and writing serializes the app-wide list of all
 * packs back to the same path. Both depend on App.gDocumentsPath being set first.
 */
using System;
using System.IO;
using MvvmHelpers;
using Newtonsoft.Json;
using sticker.Models;
using Xamarin.Forms;
using SkiaSharp;
namespace sticker.Helpers
{
    public class ContentFileFunctions
    {
        public ObservableRangeCollection<StickerPack> ReadContentFile()
        {
            ObservableRangeCollection<StickerPack> stickerResult = new ObservableRangeCollection<StickerPack>();

            string contentsJson = System.IO.Path.Combine(App.gDocumentsPath, "contents.json");

            if (File.Exists(contentsJson))
            {
                string iOSJSONString = File.ReadAllText(contentsJson);
                StickerPackJson stickerJSONFile = JsonConvert.DeserializeObject<StickerPackJson>(iOSJSONString);
                stickerResult = new ObservableRangeCollection<StickerPack>(stickerJSONFile.StickerPacks);

                return stickerResult;
            }

            // When no file exists yet, an empty collection is returned rather than null.
            return stickerResult;
        }

        public void UpdateContentFile()
        { 
            StickerPackJson _stickerJSON = new StickerPackJson
            {
                StickerPacks = new ObservableRangeCollection<StickerPack>(App.gStickerPacksAll)
            };

            string contentsJsonString = JsonConvert.SerializeObject(_stickerJSON);
            string contentsJsonFile = System.IO.Path.Combine(App.gDocumentsPath, "contents.json");

            try
            {
                // A failed write is only logged to the console and is not passed on to the caller.
                File.WriteAllText(contentsJsonFile, contentsJsonString);
            }
            catch (Exception e)
            {
                System.Console.WriteLine("Unable to update content file - " + e.Message);
            }

        }
    }
}
