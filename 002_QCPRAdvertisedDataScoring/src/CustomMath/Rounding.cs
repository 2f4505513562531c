/*
 * Rounding helpers for scores. Math.Round with no midpoint argument rounds halves to even, so 2.5
 * gives 2 and 3.5 gives 4.
 */
using System;

namespace QCPR.AdvertisedData.Scoring.CustomMath
{
    public static class Rounding
    {
        /// <summary>
        /// Also an extension, as the app writes score.RoundToInt().
        /// </summary>
        public static int RoundToInt(this float value) => (int)Math.Round((double)value, 0);
        public static int RoundToInt(double value) => (int) Math.Round(value, 0);
        public static float RoundToTwoDigits(double d) => (float)Math.Round(d, 2);

        /// <summary>
        /// Scores from 99 up to just below the upper constant report 99 instead of rounding up, so
        /// 99.6 gives 99. Only values at or above that constant give 100; below 99, the value
        /// rounds normally.
        /// </summary>
        internal static int CustomRoundScore(double value)
        {
            const double _decimalsAfterPoint4Digits = 99.99500274658203;
            const double roundingLimit = 99d;

            if (value >= _decimalsAfterPoint4Digits) return 100;
            if (value >= roundingLimit) return 99;
            return RoundToInt(value);
        }
    }
}
