// Stand-in for WhatsApp on the phone: asked to add a sticker pack, it queries the app's content
// provider as WhatsApp does (the pack's metadata, its sticker list, then the tray and each
// sticker file), checks them as WhatsApp does, reports what it found and answers the activity.
using System.Collections.Generic;
using System.IO;
using Android.Content;
using SkiaSharp;

static class WhatsApp
{
    /// <summary>
    /// The reason the pack is refused, or null when it is added.
    /// </summary>
    public static string Import(ContentProvider provider, string authority, string identifier, TextWriter output)
    {
        var root = "content://" + authority + "/";
        var metadata = provider.Query(Android.Net.Uri.Parse(root + "metadata/" + identifier), null, null, null, null);
        if (!metadata.MoveToNext())
            return "sticker pack not found: " + identifier;
        var name = metadata.GetString(metadata.GetColumnIndex("sticker_pack_name"));
        var tray = metadata.GetString(metadata.GetColumnIndex("sticker_pack_icon"));
        var list = provider.Query(Android.Net.Uri.Parse(root + "stickers/" + identifier), null, null, null, null);
        var stickers = new List<(string file, string emojis)>();
        while (list.MoveToNext())
            stickers.Add((list.GetString(list.GetColumnIndex("sticker_file_name")), list.GetString(list.GetColumnIndex("sticker_emoji"))));
        output.WriteLine("WhatsApp: pack '" + name + "' (" + identifier + "), tray " + tray + ", " + stickers.Count + " stickers");
        if (stickers.Count < 3 || stickers.Count > 30)
            return "a sticker pack has 3 to 30 stickers, this one " + stickers.Count;
        var error = Check(provider, root + "stickers_asset/" + identifier + "/" + tray, SKEncodedImageFormat.Png, 96, output);
        foreach (var sticker in stickers)
            error = error ?? Check(provider, root + "stickers_asset/" + identifier + "/" + sticker.file, SKEncodedImageFormat.Webp, 512, output);
        return error;
    }

    static string Check(ContentProvider provider, string uri, SKEncodedImageFormat format, int size, TextWriter output)
    {
        var descriptor = provider.OpenAssetFile(Android.Net.Uri.Parse(uri), "r");
        if (descriptor == null)
            return "cannot open " + uri;
        using (var stream = descriptor.CreateInputStream())
        using (var codec = SKCodec.Create(stream))
        {
            if (codec == null || codec.EncodedFormat != format || codec.Info.Width != size || codec.Info.Height != size)
                return uri + " is not a " + size + "x" + size + " " + format;
            output.WriteLine("WhatsApp:   " + uri.Substring(uri.LastIndexOf('/') + 1) + " " + size + "x" + size + " " + format);
        }
        return null;
    }
}
