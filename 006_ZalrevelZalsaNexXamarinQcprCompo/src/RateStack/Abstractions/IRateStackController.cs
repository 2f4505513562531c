using Zalrevel.ZalsaNex.XamarinQcpr.Components.Common.Abstractions;

namespace Zalrevel.ZalsaNex.XamarinQcpr.Components.RateStack.Abstractions
{
    /// <summary>
    /// What the rate view hands on to its controller.
    /// </summary>
    public interface IRateStackController
    {
        void SetLimits(ILimits limits);

        /// <summary>
        /// The needle's angle in degrees after it turned.
        /// </summary>
        void OnNeedleRotation(double angleValue);

        void UpdateNeedlePositionOnValueChange(double value);
        void OnInactivityReceived();
    }
}
