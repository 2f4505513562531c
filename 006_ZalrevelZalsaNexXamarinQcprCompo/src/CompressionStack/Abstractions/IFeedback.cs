using Zalrevel.ZalsaNex.XamarinQcpr.Components.CompressionStack.Model.Enums;

namespace Zalrevel.ZalsaNex.XamarinQcpr.Components.CompressionStack.Abstractions
{
    /// <summary>
    /// A feedback hint for the compression stack: what is wrong and how strongly to show it.
    /// </summary>
    public interface IFeedback
    {
        CompressionStackFeedback CompressionStackFeedback { get; }

        /// <summary>
        /// Zero hides the hint's arrow; any other level shows it.
        /// </summary>
        int FeedbackLevel { get; }
    }
}
