// Stand-in for SkiaSharp.Views.Forms (the SkiaSharp canvas view for Xamarin.Forms): SKCanvasView is a
// Xamarin.Forms View that paints on a real SkiaSharp raster surface the size it was laid out at (one pixel
// a unit), when it is invalidated and when its size changes, as the platform renderer would, and keeps what
// was painted as the platform view would show it.
using System;
using Xamarin.Forms;

namespace SkiaSharp.Views.Forms
{
    public class SKCanvasView : View
    {
        private SKImage _frame;

        public SKCanvasView()
        {
            SizeChanged += (sender, e) => InvalidateSurface();
        }

        /// <summary>
        /// Paints the view now. A view not yet laid out has no surface, so nothing is painted.
        /// </summary>
        public void InvalidateSurface()
        {
            var info = new SKImageInfo((int)Math.Ceiling(Width), (int)Math.Ceiling(Height));
            if (info.Width <= 0 || info.Height <= 0)
                return;

            using (var surface = SKSurface.Create(info))
            {
                surface.Canvas.Clear(SKColors.Transparent);
                OnPaintSurface(new SKPaintSurfaceEventArgs(surface, info));
                surface.Canvas.Flush();
                _frame?.Dispose();
                _frame = surface.Snapshot();
            }
        }

        /// <summary>
        /// Stand-in only: the pixels of the last paint, what the platform view shows on screen, for a host
        /// that draws the screen. Null until the view has been painted.
        /// </summary>
        public SKImage Frame => _frame;

        protected virtual void OnPaintSurface(SKPaintSurfaceEventArgs e)
        {
        }
    }

    public class SKPaintSurfaceEventArgs : EventArgs
    {
        public SKPaintSurfaceEventArgs(SKSurface surface, SKImageInfo info)
        {
            Surface = surface;
            Info = info;
        }

        public SKSurface Surface { get; }

        public SKImageInfo Info { get; }
    }
}
