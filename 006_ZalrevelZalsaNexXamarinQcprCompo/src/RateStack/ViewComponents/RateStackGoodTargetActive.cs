/*
 * Skia SVG image component that loads the rate stack's good-target graphic when it is constructed.
 */
using Zalrevel.ZalsaNex.XamarinQcpr.Components.Common;

namespace Zalrevel.ZalsaNex.XamarinQcpr.Components.RateStack.ViewComponents
{
    public class RateStackGoodTargetActive : BaseSkiaSvgImage
    {
        public RateStackGoodTargetActive()
        {
            LoadImage("rate_stack_good.svg");
        }
    }
}
