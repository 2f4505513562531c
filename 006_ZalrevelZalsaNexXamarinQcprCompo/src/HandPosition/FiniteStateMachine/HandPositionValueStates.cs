namespace Zalrevel.ZalsaNex.XamarinQcpr.Components.HandPosition.FiniteStateMachine
{
    /// <summary>
    /// A hand position reading, or inactivity.
    /// </summary>
    public enum HandPositionValueStates
    {
        Good,
        Bad,
        Inactivity
    }
}
