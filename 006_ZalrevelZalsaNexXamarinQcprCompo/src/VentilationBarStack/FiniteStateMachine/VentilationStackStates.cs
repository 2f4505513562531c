namespace Zalrevel.ZalsaNex.XamarinQcpr.Components.VentilationBarStack.FiniteStateMachine
{
    /// <summary>
    /// The zone the current breath is in; Initial before any.
    /// </summary>
    public enum VentilationStackStates
    {
        Initial,
        Bottom,
        Middle,
        Top
    }
}
