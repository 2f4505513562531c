using Zalrevel.ZalsaNex.XamarinQcpr.Components.Common;

namespace Zalrevel.ZalsaNex.XamarinQcpr.Components.CompressionStack.ViewComponents
{
    /// <summary>
    /// Bottom target shown as active while the wave nears it.
    /// </summary>
    public class CompressionBottomActiveTarget : BaseSkiaSvgImage
    {
        public CompressionBottomActiveTarget() => LoadImage("compression_stack_bottom_active_target.svg");
    }
}
