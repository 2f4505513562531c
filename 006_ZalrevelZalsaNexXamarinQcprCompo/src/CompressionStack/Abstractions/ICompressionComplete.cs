namespace Zalrevel.ZalsaNex.XamarinQcpr.Components.CompressionStack.Abstractions
{
    /// <summary>
    /// The summary of one finished compression.
    /// </summary>
    public interface ICompressionComplete
    {
        /// <summary>
        /// True when the chest was not fully released after the compression.
        /// </summary>
        bool IncompleteRelease { get; }

        /// <summary>
        /// The deepest value the compression reached, in the units of the limits.
        /// </summary>
        double MaxCompressionDepth { get; }
    }
}
