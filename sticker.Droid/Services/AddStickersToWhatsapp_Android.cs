/*
 * Android implementation of the shared AddStickersToWhatsapp service, resolved through
 * DependencyService. AddStickers registers the sticker content provider's URIs, then builds an
 * ENABLE_STICKER_PACK intent that carries the pack id, the provider authority and the pack's
 * display name. The intent is pinned to the com.whatsapp package and started for a result with
 * request code 200 from the main activity.
 */
using System;
using sticker.Services;
using Android.Net;
using Android.OS;
using Xamarin.Forms;
using sticker.Droid.Services;
using Android.App;
using Android.Content;
using Newtonsoft.Json;
using Android.Media;

[assembly: Dependency(typeof(AddStickersToWhatsapp_Android))]

namespace sticker.Droid.Services
{
    public class AddStickersToWhatsapp_Android : AddStickersToWhatsapp
    {
        public void AddStickers(String identifier, String stickerPackName)
        {

            // This runs first so the provider's URIs are registered before the receiving app is
            // given the authority in the intent.
            StickerContentProvider.AddUris();
            var whatsappIntent = createIntentToAddStickerPack(identifier, stickerPackName);
            whatsappIntent.SetPackage("com.whatsapp");
            ((Activity)MainActivity.Instance).StartActivityForResult(whatsappIntent, 200);
        }
        private Intent createIntentToAddStickerPack(String identifier, String stickerPackName)
        {
            var intent = new Intent();
            intent.SetAction("com.whatsapp.intent.action.ENABLE_STICKER_PACK");
            intent.PutExtra("sticker_pack_id", identifier);
            // The authority tells the receiving app which content provider to query for the pack's
            // data.
            intent.PutExtra("sticker_pack_authority", StickerContentProvider.authority);
            intent.PutExtra("sticker_pack_name", stickerPackName);
    
            return intent;
        }

        public void AddStickers_iOS(string json) { }
    }
}
