using Zalrevel.ZalsaNex.XamarinQcpr.Components.Common.Abstractions;

namespace Zalrevel.ZalsaNex.XamarinQcpr.Components.CompressionStack.Abstractions
{
    /// <summary>
    /// What the compression stack view hands on to its controller.
    /// </summary>
    public interface ICompressionStackViewController
    {
        void SetLimits(ILimits limits);
        void UpdateSliderPositionOnValueChange(double value);
        void OnCompressionComplete(ICompressionComplete compressionComplete);
        void UpdateOnQcprFeedback(IFeedback feedback);
        void OnInactivityReceived();
    }
}
