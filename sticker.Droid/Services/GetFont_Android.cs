/*
 * Android side of the shared GetFont service. It opens the named font file from the app's assets
 * through the main activity, copies it into a MemoryStream and builds a SkiaSharp typeface from
 * that copy. The asset stream is closed when the using block ends, while the typeface reads from
 * the in-memory copy.
 */
using System;
using System.IO;
using Android.App;
using SkiaSharp;
using Xamarin.Forms;
using sticker.Services;



using sticker.Droid.Services;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;

[assembly: Dependency(typeof(GetFont_Android))]
namespace sticker.Droid.Services
{
    public class GetFont_Android : GetFont
    {
        public SKTypeface GetSkiaTypefaceFromAssetFont(string _fontname)
        {
            SKTypeface sKTypeface;
            AssetManager assets = ((Context)MainActivity.Instance).Assets;
            using (Stream fontStream = assets.Open(_fontname))
            {
                MemoryStream memstream = new MemoryStream();
                fontStream.CopyTo(memstream);
                memstream.Flush();
                // After CopyTo the position sits at the end of the stream, so it must be rewound
                // or FromStream would read nothing.
                memstream.Position = 0;
                sKTypeface =  SKTypeface.FromStream(memstream);
            }
            return sKTypeface;
        }
    }
}
