using SkiaSharp;

namespace sticker.Views.Controls
{
    /// <summary>
    /// An item placed on the editor's canvas: its scale and translation, and its matrix kept as
    /// the JSON of a Matrix3X3.
    /// </summary>
    public class StrokerItem
    {
        public string Matrix { get; set; }
        public float Scale { get; set; } = 1;
        public float TranslationX { get; set; }
        public float TranslationY { get; set; }

        public SKMatrix SkMatrix
        {
            get { return SKMatrix.CreateScaleTranslation(Scale, Scale, TranslationX, TranslationY); }
        }
    }

    public class SKSvgBitmap
    {
    }
}
