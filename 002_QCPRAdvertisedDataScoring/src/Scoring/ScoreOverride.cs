using System;
using System.Collections.Generic;
using System.Linq;
using QCPR.AdvertisedData.Scoring.Records;
using QCPR.AdvertisedData.Scoring.Records.Dtos;

namespace QCPR.AdvertisedData.Scoring.Scoring
{
    internal static class ScoreOverride
    {
        /// <summary>
        /// The session summary is scored from the class's summed counts, which can differ from the
        /// scores the class got in its tests and races. Its CPR, compression and ventilation scores
        /// (and score levels) are set to the mean of the qualifying sub-sessions' scores, each
        /// weighted by its number of learners: a test of 2 learners at 80 and a race of 1 at 50
        /// give 70. Without learners the summary is left as it is.
        /// </summary>
        public static void OverrideSummaryScoresToMatchWeightedAverageScores(ScoringDataSetDto scoringDataSet, List<SubSessionDataSet> qualifyingSubSessions)
        {
            var learners = qualifyingSubSessions.Sum(s => s.Learners);
            if (learners == 0) return;

            float WeightedAverage(Func<SubSessionDataSet, float> score) => qualifyingSubSessions.Sum(s => s.Learners * score(s)) / learners;

            var summary = scoringDataSet.SessionSummary;
            summary.CprScore = WeightedAverage(s => s.CprScore);
            summary.CompressionScore = WeightedAverage(s => s.CompressionScore);
            summary.VentilationScore = WeightedAverage(s => s.VentilationScore);

            var threshold = summary.Interpretation.ScoringContext.SettingsScoreThreshold;
            summary.ScoreLevelZeroDecimals = RecordBase.GetScoreLevel(summary.CprScore, 0, threshold);
            summary.ScoreLevelOneDecimal = RecordBase.GetScoreLevel(summary.CprScore, 1, threshold);
            summary.ScoreLevelTwoDecimals = RecordBase.GetScoreLevel(summary.CprScore, 2, threshold);
        }
    }
}
