using SkiaSharp;
using SkiaSharp.Views.Forms;
using Svg.Skia;

namespace Zalrevel.ZalsaNex.XamarinQcpr.Components.Common
{
    /// <summary>
    /// A layer that draws one SVG image bundled with the library, scaled to fit the view and centred.
    /// </summary>
    public class BaseSkiaSvgImage : SKCanvasView
    {
        private SKPicture _picture;

        /// <summary>
        /// Loads the SVG embedded under this file name. An image that is missing draws nothing.
        /// </summary>
        protected void LoadImage(string fileName)
        {
            using (var stream = typeof(BaseSkiaSvgImage).Assembly.GetManifestResourceStream(fileName))
            {
                if (stream == null)
                {
                    Logging.Logging.Error(nameof(BaseSkiaSvgImage), $"Image {fileName} not found", method: nameof(LoadImage));
                    return;
                }
                _picture = new SKSvg().Load(stream);
            }
            InvalidateSurface();
        }

        protected override void OnPaintSurface(SKPaintSurfaceEventArgs e)
        {
            base.OnPaintSurface(e);
            var canvas = e.Surface.Canvas;
            canvas.Clear();

            var bounds = _picture?.CullRect ?? SKRect.Empty;
            if (bounds.Width <= 0 || bounds.Height <= 0)
                return;

            var scale = System.Math.Min(e.Info.Width / bounds.Width, e.Info.Height / bounds.Height);
            canvas.Save();
            canvas.Translate((e.Info.Width - bounds.Width * scale) / 2, (e.Info.Height - bounds.Height * scale) / 2);
            canvas.Scale(scale);
            canvas.Translate(-bounds.Left, -bounds.Top);
            canvas.DrawPicture(_picture);
            canvas.Restore();
        }
    }
}
