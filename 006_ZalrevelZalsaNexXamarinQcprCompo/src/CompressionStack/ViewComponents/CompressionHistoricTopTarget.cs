using Zalrevel.ZalsaNex.XamarinQcpr.Components.Common;

namespace Zalrevel.ZalsaNex.XamarinQcpr.Components.CompressionStack.ViewComponents
{
    /// <summary>
    /// Marker kept at the top target after a full release.
    /// </summary>
    public class CompressionHistoricTopTarget : BaseSkiaSvgImage
    {
        public CompressionHistoricTopTarget() => LoadImage("compression_stack_historic_top_target.svg");
    }
}
