/*
 * Declares the bar layer the ventilation stack grows from a value, recolours, and moves through a
 * settable translation value.
 */
using SkiaSharp;

namespace Zalrevel.ZalsaNex.XamarinQcpr.Components.VentilationBarStack.ViewComponents.Abstractions
{
    /// <summary>
    /// One breath's bar.
    /// </summary>
    public interface IBarView : IBaseSKCanvasView
    {
        double TranslationValue { get; set; }
        void UpdateBarHeight(double value);
        void SetBarColor(SKColor color);
    }
}
