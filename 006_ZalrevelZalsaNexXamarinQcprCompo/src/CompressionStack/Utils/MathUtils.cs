using System;

namespace Zalrevel.ZalsaNex.XamarinQcpr.Components.CompressionStack.Utils
{
    public static class MathUtils
    {
        /// <summary>
        /// The line through (x0, y0) and (x1, y1) as (intercept, slope), as Common.Utils.MathUtils.
        /// </summary>
        public static Tuple<double, double> CalculateTrendCurve(double x0, double x1, double y0, double y1) =>
            Common.Utils.MathUtils.CalculateTrendCurve(x0, x1, y0, y1);
    }
}
