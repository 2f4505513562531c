using Zalrevel.ZalsaNex.XamarinQcpr.Components.Common;

namespace Zalrevel.ZalsaNex.XamarinQcpr.Components.CompressionStack.ViewComponents
{
    /// <summary>
    /// Arrow hint for a compression too shallow.
    /// </summary>
    public class CompressionBottomArrow : BaseSkiaSvgImage
    {
        public CompressionBottomArrow() => LoadImage("compression_stack_bottom_arrow.svg");
    }
}
