using Zalrevel.ZalsaNex.XamarinQcpr.Components.Common;

namespace Zalrevel.ZalsaNex.XamarinQcpr.Components.CompressionStack.ViewComponents
{
    /// <summary>
    /// Outlines of the top and bottom targets.
    /// </summary>
    public class CompressionTargets : BaseSkiaSvgImage
    {
        public CompressionTargets() => LoadImage("compression_stack_targets.svg");
    }
}
