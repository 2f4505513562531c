using Zalrevel.ZalsaNex.XamarinQcpr.Components.Common;

namespace Zalrevel.ZalsaNex.XamarinQcpr.Components.CompressionStack.ViewComponents
{
    /// <summary>
    /// Top target shown as active while the wave nears it.
    /// </summary>
    public class CompressionTopActiveTarget : BaseSkiaSvgImage
    {
        public CompressionTopActiveTarget() => LoadImage("compression_stack_top_active_target.svg");
    }
}
