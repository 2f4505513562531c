namespace Zalrevel.ZalsaNex.XamarinQcpr.Components.CompressionStack.Abstractions
{
    /// <summary>
    /// What the controller shows on the compression stack: each marker on or off, and the slider's offset.
    /// </summary>
    public interface ICompressionStackView
    {
        /// <summary>
        /// Height of the drawn stack, which slider offsets are measured in.
        /// </summary>
        double ChildHeight { get; }

        /// <summary>
        /// Slider offset, in percent of ChildHeight, at the start of a compression.
        /// </summary>
        double StartLimitInPercentage { get; }

        /// <summary>
        /// Slider offset, in percent of ChildHeight, at the bottom target.
        /// </summary>
        double BottomTargetLimitInPercentage { get; }

        void ActivateTopTarget(bool isVisible);
        void ActivateBottomTarget(bool isVisible);
        void AchievedTopTarget(bool isVisible);
        void AchievedBottomTarget(bool isVisible);
        void HistoricTopTarget(bool isVisible);
        void HistoricBottomTarget(bool isVisible);
        void TopArrow(bool isVisible);
        void BottomArrow(bool isVisible);
        void TooDeepArrow(bool isVisible);
        void TooDeepBar(bool isVisible);
        void CompressionSliderVisibility(bool isVisible);
        void UpdateSliderPosition(double value);
        void HideAll();
    }
}
