using Zalrevel.ZalsaNex.XamarinQcpr.Components.Common;

namespace Zalrevel.ZalsaNex.XamarinQcpr.Components.CompressionStack.ViewComponents
{
    /// <summary>
    /// Static background column of the compression stack.
    /// </summary>
    public class CompressionBaseStack : BaseSkiaSvgImage
    {
        public CompressionBaseStack() => LoadImage("compression_stack_base.svg");
    }
}
