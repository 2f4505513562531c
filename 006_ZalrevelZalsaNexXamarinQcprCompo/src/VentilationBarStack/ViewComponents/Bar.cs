/*
 * Draws one bar as a rounded rectangle near the right edge of its canvas. Its height is the stored
 * progress mapped linearly over the range 0 to MaxLimit. Each paint also applies TranslationValue
 * to TranslationX, so changes made by the stack view take effect when the bar repaints.
 */
using Zalrevel.ZalsaNex.XamarinQcpr.Components.Common.Utils;
using Zalrevel.ZalsaNex.XamarinQcpr.Components.VentilationBarStack.ViewComponents.Abstractions;
using SkiaSharp;
using SkiaSharp.Views.Forms;

namespace Zalrevel.ZalsaNex.XamarinQcpr.Components.VentilationBarStack.ViewComponents
{
    public class Bar : BaseSkCanvasView, IBarView
    {
        private float _heightProgress;
        private SKColor _color = SKColor.Parse("#419D55");

        private const float BarWithRatio = 0.34375f;
        private const float CornerBarRadius = 0.125f;
        
        public double TranslationValue { get; set; }
        
        /// <summary>
        /// Limits must be set before the bar paints, because MaxLimit is read without a check.
        /// </summary>
        protected override void OnPaintSurface(SKPaintSurfaceEventArgs e)
        {
            base.OnPaintSurface(e);
            TranslationX = TranslationValue;
            Canvas.Clear();
            var roundedRect = new SKRoundRect();

            RemapEquation = MathUtils.CalculateTrendCurve(0, Limits.MaxLimit, 0, Info.Height);

            var currentBarHeight = _heightProgress * RemapEquation.Item2 + RemapEquation.Item1;

            var barSize = new SKPoint
            {
                X = BarWithRatio * Info.Width, 
                Y = (float) currentBarHeight
            };

            // The bar is placed from x = Width × (1 - 0.34375) at y = Info.Height, so a width of
            // 320 gives a bar 110 wide starting at 210.
            var barRectangle = new SKRect
            {
                Location = new SKPoint(Info.Width - Info.Width * BarWithRatio, Info.Height),
                Size = new SKSize(barSize)
            };

            var cornerRadiusOfBar = CornerBarRadius * barSize.X;
            // The left, top and right corners are rounded by an eighth of the bar width (13.75 for
            // a width of 110), and the bottom corner stays square.
            roundedRect.SetNinePatch(barRectangle, cornerRadiusOfBar, cornerRadiusOfBar, cornerRadiusOfBar, 0);
            using (var paint = new SKPaint
            {
                Style = SKPaintStyle.Fill, 
                IsAntialias = true,  
                Color = _color
            })
            {
                Canvas.DrawRoundRect(roundedRect, paint);
            }
            roundedRect.Dispose();
        }

        /// <summary>
        /// The value is stored negated before the repaint.
        /// </summary>
        public void UpdateBarHeight(double value)
        {
            _heightProgress = -(float)value; 
            InvalidateSurface();
        }

        public void SetBarColor(SKColor color)
        {
            _color = color;
            InvalidateSurface();
        }
    }
}
