using Zalrevel.ZalsaNex.XamarinQcpr.Components.Common.Abstractions;

namespace Zalrevel.ZalsaNex.XamarinQcpr.Components.VentilationBarStack.Abstractions
{
    /// <summary>
    /// What the ventilation view hands on to its controller.
    /// </summary>
    public interface IVentilationViewController
    {
        void SetLimits(ILimits limits);
        void UpdateOnVentilationWave(double value);
        void OnVentilationCompleteEvent();
    }
}
