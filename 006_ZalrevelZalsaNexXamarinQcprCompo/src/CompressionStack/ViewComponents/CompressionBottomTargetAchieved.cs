/*
 * A stack layer that draws one bundled SVG, loaded once when it is constructed.
 */
using Zalrevel.ZalsaNex.XamarinQcpr.Components.Common;

namespace Zalrevel.ZalsaNex.XamarinQcpr.Components.CompressionStack.ViewComponents
{
    /// <summary>
    /// Bottom target shown as reached.
    /// </summary>
    public class CompressionBottomTargetAchieved : BaseSkiaSvgImage
    {
        /// <summary>
        /// A missing resource is only logged, and the layer stays blank.
        /// </summary>
        public CompressionBottomTargetAchieved() => LoadImage("compression_stack_bottom_target_achieved.svg");
    }
}
