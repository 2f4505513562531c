using Zalrevel.ZalsaNex.XamarinQcpr.Components.Common.Abstractions;

namespace Zalrevel.ZalsaNex.XamarinQcpr.Components.VentilationBarStack.ViewComponents.Abstractions
{
    /// <summary>
    /// A ventilation layer drawn against the limits.
    /// </summary>
    public interface IBaseSKCanvasView
    {
        ILimits Limits { get; set; }
    }
}
