using System;

namespace Zalrevel.ZalsaNex.XamarinQcpr.Components.Common.Utils
{
    public static class MathUtils
    {
        /// <summary>
        /// The line through (x0, y0) and (x1, y1) as (intercept, slope), so y = x * Item2 + Item1.
        /// For example (0, 100, 0, 45) gives (0, 0.45): 0 maps to 0 and 100 to 45.
        /// </summary>
        public static Tuple<double, double> CalculateTrendCurve(double x0, double x1, double y0, double y1)
        {
            var slope = (y1 - y0) / (x1 - x0);
            return Tuple.Create(y0 - slope * x0, slope);
        }
    }
}
