using Zalrevel.ZalsaNex.XamarinQcpr.Components.Common;

namespace Zalrevel.ZalsaNex.XamarinQcpr.Components.CompressionStack.ViewComponents
{
    /// <summary>
    /// Arrow hint for a compression too deep.
    /// </summary>
    public class CompressionTooDeepArrow : BaseSkiaSvgImage
    {
        public CompressionTooDeepArrow() => LoadImage("compression_stack_too_deep_arrow.svg");
    }
}
