/*
 * Skia SVG image component that loads the rate stack's active bottom graphic when it is
 * constructed.
 */
using Zalrevel.ZalsaNex.XamarinQcpr.Components.Common;

namespace Zalrevel.ZalsaNex.XamarinQcpr.Components.RateStack.ViewComponents
{
    public class RateStackBottomActive : BaseSkiaSvgImage
    {
        public RateStackBottomActive()
        {
            LoadImage("rate_stack_bottom_active.svg");
        }
    }
}
