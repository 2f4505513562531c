namespace Zalrevel.ZalsaNex.XamarinQcpr.Components.RateStack.FiniteStateMachine
{
    /// <summary>
    /// The zone of the rate gauge that is lit.
    /// </summary>
    public enum RateStackStates
    {
        Inactive,
        Bottom,
        Middle,
        Top
    }
}
