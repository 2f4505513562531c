/*
 * Fills the canvas with a translucent background colour, then, when limits are set, fills a band
 * between LowerLimit and UpperLimit in the limits colour. A linear map from MathUtils turns limit
 * values into y positions as value times Item2 plus Item1. This call passes the pixel ends in the
 * opposite order to Bar's call.
 */
using Zalrevel.ZalsaNex.XamarinQcpr.Components.Common;
using Zalrevel.ZalsaNex.XamarinQcpr.Components.Common.Utils;
using Zalrevel.ZalsaNex.XamarinQcpr.Components.VentilationBarStack.ViewComponents.Abstractions;
using SkiaSharp;
using SkiaSharp.Views.Forms;

namespace Zalrevel.ZalsaNex.XamarinQcpr.Components.VentilationBarStack.ViewComponents
{
    public class Background : BaseSkCanvasView, IBackgroundView
    {
        /// <summary>
        /// Only the field is stored. The new colour appears on the next repaint.
        /// </summary>
        public void SetLimitsColor(SKColor color)
        {
            _limitsColor = color;
        }

        private SKColor _limitsColor = SKColor.Parse("#800079BD");
        private readonly SKColor _backgroundColor = SKColor.Parse("#801B3A45");
        
        protected override void OnPaintSurface(SKPaintSurfaceEventArgs e)
        {
            base.OnPaintSurface(e);
            Info = e.Info;
            Canvas.Clear(_backgroundColor);
            
            // Without limits, only the background colour is drawn.
            if (Limits == null) return;
            
            RemapEquation = MathUtils.CalculateTrendCurve(0, Limits.MaxLimit, Info.Height, 0);

            var lowerLimit = (float) (Limits.LowerLimit * RemapEquation.Item2 + RemapEquation.Item1);
            var upperLimit = (float) (Limits.UpperLimit * RemapEquation.Item2 + RemapEquation.Item1);
            
            // The band spans the full canvas width from the mapped lower limit to the mapped upper
            // limit.
            var limitsBackgroundRect = SKRect.Create(0, lowerLimit, Info.Width, upperLimit - lowerLimit);
            
            var backgroundPaint = new SKPaint
            {
                Style = SKPaintStyle.Fill, Color = _limitsColor, IsAntialias = true,
            };
            Canvas.DrawRect(limitsBackgroundRect, backgroundPaint);
            backgroundPaint.Dispose();
        }
    }
}
