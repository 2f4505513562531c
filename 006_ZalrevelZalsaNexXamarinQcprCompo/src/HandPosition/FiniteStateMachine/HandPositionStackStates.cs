namespace Zalrevel.ZalsaNex.XamarinQcpr.Components.HandPosition.FiniteStateMachine
{
    /// <summary>
    /// The icon the hand position stack shows: none, bad or good.
    /// </summary>
    public enum HandPositionStackStates
    {
        Inactive,
        Bad,
        Good
    }
}
