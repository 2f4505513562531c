/*
 * Computes a score and a single hint from performance data using only the given hints. Each hint
 * is mapped through GetReductionForHint and GetReductorForReduction to a function that returns an
 * optional percentage reduction. The score applies these reductions one after another starting
 * from 100, and the hint is whichever one gives the largest reduction.
 */
using System;
using System.Collections.Generic;
using QCPR.AdvertisedData.Scoring.DataCollection;
using QCPR.AdvertisedData.Scoring.Feedback;
using static QCPR.AdvertisedData.Scoring.BusinessLogic.MatchHintsAndReductions;

namespace QCPR.AdvertisedData.Scoring.Scoring
{
    /// <summary>A simple reimplementation of the scoring model.</summary>
    public static class NaiveScoring
    {
        public static float GetScoreConsideringRelevantHintsOnly(PerformanceData performanceData, List<HintOfImprovement> relevantHints)
        {
            var score = 100F;
            foreach (var h in relevantHints)
            {
                Func<PerformanceData, float?> improvementAwareReductor = GetReductorForReduction(GetReductionForHint(h));
                var reduction = improvementAwareReductor(performanceData);
                if (reduction != null)
                {
                    // Reductions multiply rather than add, so 20 and 10 give 100 × 0.8 × 0.9 = 72,
                    // not 70; a null reduction leaves the score as it is.
                    score *= (100f - reduction.Value) / 100f;
                }
            }

            return score;
        }

        public static HintOfImprovement GetHintConsideringRelevantHintsOnly(PerformanceData performanceData, List<HintOfImprovement> relevantHints)
        {
            var hint = HintOfImprovement.Good;
            float reduction = 0f;
            foreach (var h in relevantHints)
            {
                Func<PerformanceData, float?> improvementAwareReductor = GetReductorForReduction(GetReductionForHint(h));
                float? reductor = improvementAwareReductor(performanceData);
                // Because the test is strictly greater-than, a tie keeps the earlier hint, and a
                // reduction of zero or less never replaces Good, so Good comes back when no hint
                // reduces anything.
                if (reductor != null && reductor.Value > reduction)
                {
                    hint = h;
                    reduction = reductor.Value;
                }
            }

            return hint;
        }
    }
}
