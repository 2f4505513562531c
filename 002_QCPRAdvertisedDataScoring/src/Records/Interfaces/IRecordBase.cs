/*
 * Read-only record of compression and ventilation totals, percentages and sub-scores, the combined
 * CPR score with three ScoreLevel readings, and the feedback hint plus an optional biggest flaw.
 */
using QCPR.AdvertisedData.Scoring.Feedback;

namespace QCPR.AdvertisedData.Scoring.Records.Interfaces
{
    internal interface IRecordBase
    {
        int Compressions { get; }
        int CompressionsWithAdequateDepth { get; }
        int CompressionsWithLeaning { get; }
        int CompressionDepth { get; }
        int CompressionRate { get; }
        int PercentAdequateDepth { get; }
        int PercentCompleteReleased { get; }
        int CompressionsWithCompleteRelease { get; }
        float CompressionScore { get; }

        int Ventilations { get; }
        int VentilationsTooMuchVolume { get; }
        int VentilationsAdequateVolume { get; }

        int PercentAdequateVolume { get; }
        int PercentTooMuchVolume { get; }    
        float VentilationScore { get; }

        float CprScore { get; }
        /// <summary>
        /// ScoreLevel is Perfect, Good or BelowThreshold; these three properties give it at zero,
        /// one and two decimals.
        /// </summary>
        ScoreLevel ScoreLevelZeroDecimals { get; }
        ScoreLevel ScoreLevelOneDecimal { get; }
        ScoreLevel ScoreLevelTwoDecimals { get; }

        HintOfImprovement Feedback { get; }
        HintOfImprovement? BiggestFlaw { get; }
    }
}
