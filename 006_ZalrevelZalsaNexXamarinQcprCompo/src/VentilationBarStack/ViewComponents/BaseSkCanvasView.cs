/*
 * Keeps the canvas and image info of the current paint pass, so that derived overrides can draw
 * after calling the base method. It also holds the Limits and the remap tuple that those overrides
 * use, with Item1 as the offset and Item2 as the slope.
 */
using System;
using Zalrevel.ZalsaNex.XamarinQcpr.Components.Common.Abstractions;
using Zalrevel.ZalsaNex.XamarinQcpr.Components.VentilationBarStack.ViewComponents.Abstractions;
using SkiaSharp;
using SkiaSharp.Views.Forms;

namespace Zalrevel.ZalsaNex.XamarinQcpr.Components.VentilationBarStack.ViewComponents
{
    public class BaseSkCanvasView : SKCanvasView, IBaseSKCanvasView
    {
        public ILimits Limits { get; set; }
        
        protected SKCanvas Canvas;
        protected SKImageInfo Info;
        protected Tuple<double, double> RemapEquation;
        
        protected override void OnPaintSurface(SKPaintSurfaceEventArgs e)
        {
            Canvas = e.Surface.Canvas;
            Info = e.Info;
        }
    }
}
