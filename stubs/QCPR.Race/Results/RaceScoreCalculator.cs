// Stand-in for QCPR.Race: rounding a race score the way it is shown.
using System;

namespace QCPR.Race.Results
{
    /// <summary>
    /// Race scores as the results show them: whole numbers, where 100 is kept for a perfect race.
    /// </summary>
    public static class RaceScoreCalculator
    {
        /// <summary>A score at or above this counts as perfect (100 less the 0.005 rounding margin).</summary>
        private const double PerfectScore = 99.995;

        /// <summary>
        /// Rounds a race score to a whole number: 99.995 and above (also the sped-up scores of debug
        /// mode) give 100, from 99 up to that give 99, so only a perfect race shows 100; anything
        /// lower is rounded to the nearest whole number (a half to the even one).
        /// </summary>
        public static double RoundRaceScore(double score)
        {
            if (score >= PerfectScore)
            {
                return 100;
            }

            if (score >= 99)
            {
                return 99;
            }

            return Math.Round(score);
        }
    }
}
