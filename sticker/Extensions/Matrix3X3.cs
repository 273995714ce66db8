/*
 * Converts an SKMatrix into a class with nine plain settable float properties, and back again.
 * ToMatrix3X3 and ToSKMatrix use the same order: scale, skew and translation for the first row,
 * then for the second row, then the three perspective values. Because the order matches, a round
 * trip gives back the same matrix. A new Matrix3X3 holds all zeros rather than the identity, so
 * calling ToSKMatrix on it gives a zero matrix.
 */
using SkiaSharp;

namespace sticker.Extensions
{
    /// <summary>
    /// The nine values of an SKMatrix in a form Json.NET writes and reads back.
    /// </summary>
    public class Matrix3X3
    {
        public float ScaleX { get; set; }
        public float SkewX { get; set; }
        public float TransX { get; set; }
        public float SkewY { get; set; }
        public float ScaleY { get; set; }
        public float TransY { get; set; }
        public float Persp0 { get; set; }
        public float Persp1 { get; set; }
        public float Persp2 { get; set; }

        public SKMatrix ToSKMatrix()
        {
            return new SKMatrix(ScaleX, SkewX, TransX, SkewY, ScaleY, TransY, Persp0, Persp1, Persp2);
        }
    }

    public static class MatrixExtensions
    {
        public static Matrix3X3 ToMatrix3X3(this SKMatrix m)
        {
            return new Matrix3X3
            {
                ScaleX = m.ScaleX, SkewX = m.SkewX, TransX = m.TransX,
                SkewY = m.SkewY, ScaleY = m.ScaleY, TransY = m.TransY,
                Persp0 = m.Persp0, Persp1 = m.Persp1, Persp2 = m.Persp2
            };
        }
    }
}
