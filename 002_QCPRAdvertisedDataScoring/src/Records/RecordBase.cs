using System;
using QCPR.AdvertisedData.Scoring.Feedback;
using QCPR.AdvertisedData.Scoring.Records.Interfaces;

namespace QCPR.AdvertisedData.Scoring.Records
{
    /// <summary>
    /// A scored record (a learner's result, a sub-session, the session summary). Every figure is
    /// read from Interpretation, which must be set before any is read.
    /// </summary>
    public abstract class RecordBase : IRecordBase
    {
        public PerformanceDataInterpretation Interpretation { get; set; }

        public int Compressions => Interpretation.Compressions;
        public int CompressionsWithAdequateDepth => Interpretation.CompressionsWithAdequateDepth;
        public int CompressionsWithLeaning => Interpretation.CompressionsWithLeaning;
        public int CompressionDepth => Interpretation.CompressionDepth;
        public int CompressionRate => Interpretation.CompressionRate;
        public int PercentAdequateDepth => Interpretation.PercentAdequateDepth;
        public int PercentCompleteReleased => Interpretation.PercentCompleteReleased;
        public int CompressionsWithCompleteRelease => Interpretation.CompressionsWithCompleteRelease;
        public float CompressionScore => Interpretation.CompressionScore;

        public int Ventilations => Interpretation.Ventilations;
        public int VentilationsTooMuchVolume => Interpretation.VentilationsTooMuchVolume;
        public int VentilationsAdequateVolume => Interpretation.VentilationsAdequateVolume;
        public int PercentAdequateVolume => Interpretation.PercentAdequateVolume;
        public int PercentTooMuchVolume => Interpretation.PercentTooMuchVolume;
        public float VentilationScore => Interpretation.VentilationScore;

        public float CprScore => Interpretation.QcprScore;
        public ScoreLevel ScoreLevelZeroDecimals => GetScoreLevel(CprScore, 0, Interpretation.ScoringContext.SettingsScoreThreshold);
        public ScoreLevel ScoreLevelOneDecimal => GetScoreLevel(CprScore, 1, Interpretation.ScoringContext.SettingsScoreThreshold);
        public ScoreLevel ScoreLevelTwoDecimals => GetScoreLevel(CprScore, 2, Interpretation.ScoringContext.SettingsScoreThreshold);

        public HintOfImprovement Feedback => Interpretation.HintOrCompliment;
        public HintOfImprovement? BiggestFlaw => Interpretation.BiggestFlaw;

        /// <summary>
        /// The score rounded to the given decimals is Perfect at 100, Good at or above the
        /// threshold, else BelowThreshold: 99.996 is Perfect with two decimals, not with three.
        /// </summary>
        internal static ScoreLevel GetScoreLevel(float score, int decimals, float threshold)
        {
            var rounded = Math.Round(score, decimals);
            if (rounded >= ScoringConstants.MAXIMUM_SCORE) return ScoreLevel.Perfect;
            return rounded >= threshold ? ScoreLevel.Good : ScoreLevel.BelowThreshold;
        }
    }
}
