namespace Zalrevel.ZalsaNex.XamarinQcpr.Components.CompressionStack.FiniteStateMachine.Enums
{
    /// <summary>
    /// Where the compression wave is on the stack; Initial until the first shallow value.
    /// </summary>
    public enum CompressionStackState
    {
        Initial,
        Top,
        MovingSlide,
        Bottom,
        TooDeep
    }
}
