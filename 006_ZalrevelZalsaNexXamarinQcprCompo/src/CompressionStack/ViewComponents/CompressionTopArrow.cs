using Zalrevel.ZalsaNex.XamarinQcpr.Components.Common;

namespace Zalrevel.ZalsaNex.XamarinQcpr.Components.CompressionStack.ViewComponents
{
    /// <summary>
    /// Arrow hint for an incomplete release.
    /// </summary>
    public class CompressionTopArrow : BaseSkiaSvgImage
    {
        public CompressionTopArrow() => LoadImage("compression_stack_top_arrow.svg");
    }
}
