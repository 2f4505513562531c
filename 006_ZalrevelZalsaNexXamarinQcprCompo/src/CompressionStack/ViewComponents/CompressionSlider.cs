using Zalrevel.ZalsaNex.XamarinQcpr.Components.Common;

namespace Zalrevel.ZalsaNex.XamarinQcpr.Components.CompressionStack.ViewComponents
{
    /// <summary>
    /// Slider moved down the stack with the compression depth.
    /// </summary>
    public class CompressionSlider : BaseSkiaSvgImage
    {
        public CompressionSlider() => LoadImage("compression_stack_slider.svg");
    }
}
