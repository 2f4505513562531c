/*
 * Skia SVG image component that loads the rate stack's needle graphic when it is constructed.
 */
using Zalrevel.ZalsaNex.XamarinQcpr.Components.Common;

namespace Zalrevel.ZalsaNex.XamarinQcpr.Components.RateStack.ViewComponents
{
    public class RateStackNeedle : BaseSkiaSvgImage
    {
        public RateStackNeedle()
        {
            LoadImage("rate_stack_needle.svg");
        }
    }
}
