/*
 * Skia SVG image component that loads the rate stack's bad-rate dot graphic when it is
 * constructed.
 */
using Zalrevel.ZalsaNex.XamarinQcpr.Components.Common;

namespace Zalrevel.ZalsaNex.XamarinQcpr.Components.RateStack.ViewComponents
{
    public class RateStackBadRateCentralDot : BaseSkiaSvgImage
    {
        public RateStackBadRateCentralDot()
        {
            LoadImage("rate_stack_bad_rate_dot.svg");
        }
    }
}
