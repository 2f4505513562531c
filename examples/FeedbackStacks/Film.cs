/*
 * Renders a Xamarin.Forms view tree to PNG without a platform renderer. The constructor marks
 * every element platform-enabled, lays the stack out once at the film size and flushes queued
 * work. Each Shoot advances the shared ExamplePlatform clock and composites the tree through Draw
 * onto a white surface of that size. It keeps the image with its caption until Save lays all of
 * them in one row under the title.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;

namespace FeedbackStacks
{
    /// <summary>
    /// Lays one stack out at a fixed size and takes pictures of it: each picture puts together what the
    /// stack's canvases drew, as a renderer would show them (position, translation, rotation, opacity,
    /// visibility). <see cref="Save"/> writes the pictures side by side, captioned, to a PNG file.
    /// </summary>
    sealed class Film
    {
        const int Gap = 16, CaptionHeight = 36, TitleHeight = 34;

        readonly ExamplePlatform _platform;
        readonly View _stack;
        readonly string _title;
        readonly int _width, _height;
        readonly List<(SKImage Picture, string Caption)> _pictures = new List<(SKImage, string)>();

        public Film(ExamplePlatform platform, string title, View stack, int width, int height)
        {
            _platform = platform;
            _title = title;
            _stack = stack;
            _width = width;
            _height = height;
            // A renderer marks each view it shows as having its platform part; layouts lay out only such views.
            stack.DescendantAdded += (sender, e) => ((VisualElement)e.Element).IsPlatformEnabled = true;
            // The root and the views already present are marked here; the handler above covers
            // views the stack adds later.
            stack.IsPlatformEnabled = true;
            foreach (var descendant in stack.Descendants())
                ((VisualElement)descendant).IsPlatformEnabled = true;
            stack.Layout(new Rectangle(0, 0, width, height));
            // Runs the work that construction and layout queued, without letting any time pass.
            platform.Run(TimeSpan.Zero);
        }

        /// <summary>
        /// Lets the time pass (animations run), then takes a picture.
        /// </summary>
        public void Shoot(string caption, int afterMilliseconds = 400)
        {
            _platform.Run(TimeSpan.FromMilliseconds(afterMilliseconds));
            using var surface = SKSurface.Create(new SKImageInfo(_width, _height));
            surface.Canvas.Clear(SKColors.White);
            Draw(surface.Canvas, _stack, 1f);
            _pictures.Add((surface.Snapshot(), caption));
            Console.WriteLine($"  {_title}: {caption}");
        }

        /// <summary>
        /// Walks the logical tree depth first; a hidden view returns before Save, so its whole
        /// subtree is skipped and the canvas stays balanced.
        /// </summary>
        static void Draw(SKCanvas canvas, Element element, float opacity)
        {
            var view = element as VisualElement;
            if (view != null)
            {
                if (!view.IsVisible)
                    return;
                canvas.Save();
                canvas.Translate((float)(view.X + view.TranslationX), (float)(view.Y + view.TranslationY));
                // Rotation and scale pivot on the anchor in pixels: anchor 0.5 on a 240-wide view
                // gives 120.
                var anchorX = (float)(view.AnchorX * view.Width);
                var anchorY = (float)(view.AnchorY * view.Height);
                canvas.RotateDegrees((float)view.Rotation, anchorX, anchorY);
                canvas.Scale((float)view.Scale, (float)view.Scale, anchorX, anchorY);
                // Opacity multiplies down the tree: a 0.5 view inside a 0.5 parent draws at 0.25,
                // alpha 63 in the paint.
                opacity *= (float)view.Opacity;
                // Only canvas views holding a frame draw; any other element just passes its
                // transform and opacity on to its children.
                if (view is SKCanvasView canvasView && canvasView.Frame != null)
                {
                    using var paint = new SKPaint { Color = SKColors.White.WithAlpha((byte)(255 * opacity)) };
                    canvas.DrawImage(canvasView.Frame, 0, 0, paint);
                }
            }
            foreach (var child in ((IElementController)element).LogicalChildren)
                Draw(canvas, child, opacity);
            // Restore pairs with the Save made only for visual elements, so children are drawn
            // inside their parent's transform.
            if (view != null)
                canvas.Restore();
        }

        public void Save(string path)
        {
            // Pictures sit in one row with a gap before each and after the last: three 170 wide
            // give 16 + 3 × 186 = 574 pixels.
            var width = Gap + _pictures.Count * (_width + Gap);
            // Title band above, caption band below: 34 + 300 + 36 = 370 for a 300-high stack.
            var height = TitleHeight + _height + CaptionHeight;
            using var surface = SKSurface.Create(new SKImageInfo(width, height));
            var canvas = surface.Canvas;
            canvas.Clear(new SKColor(0xE6, 0xE9, 0xED));
            using var titlePaint = new SKPaint { Color = SKColors.Black, TextSize = 18, IsAntialias = true };
            using var captionPaint = new SKPaint { Color = new SKColor(0x30, 0x40, 0x55), TextSize = 12, IsAntialias = true, TextAlign = SKTextAlign.Center };
            canvas.DrawText(_title, Gap, 23, titlePaint);
            for (var i = 0; i < _pictures.Count; i++)
            {
                var x = Gap + i * (_width + Gap);
                canvas.DrawImage(_pictures[i].Picture, x, TitleHeight);
                // Caption lines are centred under their picture, 14 pixels apart from a baseline
                // 15 below it, so the 36-pixel band holds two lines.
                var lines = _pictures[i].Caption.Split('\n');
                for (var line = 0; line < lines.Length; line++)
                    canvas.DrawText(lines[line], x + _width / 2f, TitleHeight + _height + 15 + 14 * line, captionPaint);
            }
            using var data = surface.Snapshot().Encode(SKEncodedImageFormat.Png, 100);
            using (var file = File.Create(path))
                data.SaveTo(file);
            Console.WriteLine($"wrote {path}");
        }
    }
}
