namespace Zalrevel.ZalsaNex.XamarinQcpr.Components.VentilationBarStack.ViewComponents.Abstractions
{
    /// <summary>
    /// The ventilation background with its target band.
    /// </summary>
    public interface IBackgroundView : IBaseSKCanvasView
    {
    }
}
