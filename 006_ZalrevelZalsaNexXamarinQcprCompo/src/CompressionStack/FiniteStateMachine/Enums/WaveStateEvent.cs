namespace Zalrevel.ZalsaNex.XamarinQcpr.Components.CompressionStack.FiniteStateMachine.Enums
{
    /// <summary>
    /// The depth band a compression value falls in, or inactivity.
    /// </summary>
    public enum WaveStateEvent
    {
        Start,
        WaveAtTopTarget,
        WaveAtTopTransition,
        WaveAtSliderArea,
        WaveAtBottomTransition,
        WaveAtBottomTarget,
        WaveAtTooDeep,
        WaveInactivity
    }
}
