using Zalrevel.ZalsaNex.XamarinQcpr.Components.Common;

namespace Zalrevel.ZalsaNex.XamarinQcpr.Components.CompressionStack.ViewComponents
{
    /// <summary>
    /// Marker kept at the bottom target after a compression deep enough.
    /// </summary>
    public class CompressionHistoricBottomTarget : BaseSkiaSvgImage
    {
        public CompressionHistoricBottomTarget() => LoadImage("compression_stack_historic_bottom_target.svg");
    }
}
