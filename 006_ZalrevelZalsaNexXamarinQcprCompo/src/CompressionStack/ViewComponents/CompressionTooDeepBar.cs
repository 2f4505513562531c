using Zalrevel.ZalsaNex.XamarinQcpr.Components.Common;

namespace Zalrevel.ZalsaNex.XamarinQcpr.Components.CompressionStack.ViewComponents
{
    /// <summary>
    /// Bar shown while the compression is too deep.
    /// </summary>
    public class CompressionTooDeepBar : BaseSkiaSvgImage
    {
        public CompressionTooDeepBar() => LoadImage("compression_stack_too_deep_bar.svg");
    }
}
