namespace Zalrevel.ZalsaNex.XamarinQcpr.Components.RateStack.Abstractions
{
    /// <summary>
    /// The rate gauge the controller drives: the needle's angle and which zones are lit.
    /// </summary>
    public interface IRateStackView
    {
        /// <summary>
        /// Turns the needle to the angle in degrees, 0 at the low end and 180 at the high end.
        /// </summary>
        void RotateNeedleTo(double angle);

        void ActivateTopTarget(bool isVisible);
        void ActivateBottomTarget(bool isVisible);
        void ActivateNeedleDot(bool isVisible);
        void ActivateNeedle(bool isVisible);
        void ActivateGoodTarget(bool isVisible);
    }
}
