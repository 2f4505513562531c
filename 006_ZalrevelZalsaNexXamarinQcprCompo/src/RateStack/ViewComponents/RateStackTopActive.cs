/*
 * Skia SVG image component that loads the rate stack's active top graphic when it is constructed.
 */
using Zalrevel.ZalsaNex.XamarinQcpr.Components.Common;

namespace Zalrevel.ZalsaNex.XamarinQcpr.Components.RateStack.ViewComponents
{
    public class RateStackTopActive : BaseSkiaSvgImage
    {
        public RateStackTopActive()
        {
            LoadImage("rate_stack_top_active.svg");
        }
    }
}
