using Zalrevel.ZalsaNex.XamarinQcpr.Components.Common.Abstractions;
using SkiaSharp;

namespace Zalrevel.ZalsaNex.XamarinQcpr.Components.VentilationBarStack.Abstractions
{
    /// <summary>
    /// The ventilation bars the controller drives: one bar a breath, grown with the volume and coloured at
    /// the end.
    /// </summary>
    public interface IVentilationStackView
    {
        void SetLimitsForBackground(ILimits limits);
        void CreateVentilationBar();
        void SetWaveValue(double value);
        void SetBarColorTo(SKColor color);
    }
}
