/*
 * Shared SKPaint instances for freehand strokes, selection outlines, text and the dashed crop
 * outline. The hand-draw and crop stroke widths are 10 times App.gScale. That value is read once,
 * when the class's static fields are initialised, so later changes to App.gScale do not affect
 * these widths.
 */
using SkiaSharp;

namespace sticker.Helpers
{
    public static class Paints
    {
        public static SKPaint HandDrawPaint = new SKPaint { 
            Style = SKPaintStyle.Stroke,
            Color = SKColors.Black,
            StrokeWidth = (float)(10 * App.gScale),
            StrokeCap = SKStrokeCap.Round,
            StrokeJoin = SKStrokeJoin.Round
        };

        public static SKPaint SelectPaint = new SKPaint
        {
            Style = SKPaintStyle.Stroke,
            Color = SKColors.Yellow,
            StrokeWidth = 5,
            StrokeCap = SKStrokeCap.Round,
            StrokeJoin = SKStrokeJoin.Round
        };

        public static SKPaint TextPaint = new SKPaint
        {
            Color = SKColors.Blue,
            IsStroke = false,
            TextSize = 100,
        };

        public static SKPaint CropDrawPaint = new SKPaint
        {
            Style = SKPaintStyle.Stroke,
            Color = SKColors.Black,
            StrokeWidth = (float)(10 * App.gScale),
            StrokeCap = SKStrokeCap.Round,
            StrokeJoin = SKStrokeJoin.Round,
            PathEffect = SKPathEffect.CreateDash(
                new float[] { 20, 20 }, 20)
        };
    }
}
