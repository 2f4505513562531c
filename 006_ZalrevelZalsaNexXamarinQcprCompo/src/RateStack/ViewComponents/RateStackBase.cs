/*
 * Skia SVG image component that loads the rate stack's base graphic when it is constructed.
 */
using Zalrevel.ZalsaNex.XamarinQcpr.Components.Common;

namespace Zalrevel.ZalsaNex.XamarinQcpr.Components.RateStack.ViewComponents
{
    public class RateStackBase : BaseSkiaSvgImage
    {
        public RateStackBase()
        {
            LoadImage("rate_stack_base.svg");
        }
    }
}
