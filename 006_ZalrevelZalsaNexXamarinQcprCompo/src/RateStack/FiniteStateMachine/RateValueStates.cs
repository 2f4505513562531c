namespace Zalrevel.ZalsaNex.XamarinQcpr.Components.RateStack.FiniteStateMachine
{
    /// <summary>
    /// The section of the gauge the needle points at, or inactivity.
    /// </summary>
    public enum RateValueStates
    {
        Inactive,
        AtLowerSection,
        AtMiddleSection,
        AtEndSection
    }
}
