/*
 * Platform contract that loads a named asset font as a SkiaSharp typeface.
 */
using SkiaSharp;
namespace sticker.Services
{
    public interface GetFont
    {
        SKTypeface GetSkiaTypefaceFromAssetFont(string _fontname);
    }
}
