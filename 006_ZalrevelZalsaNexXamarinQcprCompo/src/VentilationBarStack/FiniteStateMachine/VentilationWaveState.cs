namespace Zalrevel.ZalsaNex.XamarinQcpr.Components.VentilationBarStack.FiniteStateMachine
{
    /// <summary>
    /// The section a ventilation value falls in, or inactivity.
    /// </summary>
    public enum VentilationWaveState
    {
        Inactive,
        AtLowerSection,
        AtMiddleSection,
        AtTopSection
    }
}
