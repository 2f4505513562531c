namespace Zalrevel.ZalsaNex.XamarinQcpr.Components.CompressionStack.Model.Enums
{
    /// <summary>
    /// The compression hints the stack shows as arrows.
    /// </summary>
    public enum CompressionStackFeedback
    {
        FeedbackCompressionTooDeep,
        FeedbackIncompleteRelease,
        FeedbackCompressionTooShallow
    }
}
