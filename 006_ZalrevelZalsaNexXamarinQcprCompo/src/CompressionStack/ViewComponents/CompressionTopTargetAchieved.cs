/*
 * Draws an embedded SVG, loaded once when the layer is constructed.
 */
using Zalrevel.ZalsaNex.XamarinQcpr.Components.Common;

namespace Zalrevel.ZalsaNex.XamarinQcpr.Components.CompressionStack.ViewComponents
{
    /// <summary>
    /// Top target shown as reached.
    /// </summary>
    public class CompressionTopTargetAchieved : BaseSkiaSvgImage
    {
        /// <summary>
        /// If the name is not found, nothing is drawn and nothing is thrown.
        /// </summary>
        public CompressionTopTargetAchieved() => LoadImage("compression_stack_top_target_achieved.svg");
    }
}
