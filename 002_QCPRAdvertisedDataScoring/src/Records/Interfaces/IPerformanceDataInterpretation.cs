/*
 * Read-only interpretation of one performance: counts, averages and percentages for compressions
 * and ventilations, and the integer amount each reduction took off the score. It also carries the
 * compression, ventilation and QCPR scores and the hint or compliment to show.
 */
using QCPR.AdvertisedData.Scoring.Feedback;

namespace QCPR.AdvertisedData.Scoring.Records.Interfaces
{
    internal interface IPerformanceDataInterpretation
    {
        int Compressions { get; }
        int CompressionsWithAdequateDepth { get; }
        int CompressionsWithLeaning { get; }
        int Ventilations { get; }
        int VentilationsAdequateVolume { get; }

        int CompressionDepth { get; }
        /// <summary>
        /// Each ScoreReduction member matches one Reduction, and PerformanceData exposes matching
        /// values that GetReductorForReduction reads.
        /// </summary>
        int DepthScoreReduction { get; }

        int IncompleteReleaseScoreReduction { get; }

        int CompressionRate { get; }
        int TooHighCompressionRateScoreReduction { get; }
        int TooLowCompressionRateScoreReduction { get; }

        int PerSetCompressionsScoreReduction { get; }
        int PerSetVentilationsScoreReduction { get; }
        int PreVentsTooFewScoreReduction { get; }
        int PreVentsTooManyScoreReduction { get; }

        int ExcessiveVentilationVolumeScoreReduction { get; }

        int FlowFractionScoreReduction { get; }
        int PercentNoFlowTime { get; }

        float CompressionScore { get; }
        float VentilationScore { get; }

        int CompressionsWithCompleteRelease { get; }
        int VentilationsTooMuchVolume { get; }
        int PercentCompleteReleased { get; }
        int PercentAdequateDepth { get; }
        int PercentAdequateVolume { get; }
        int PercentTooMuchVolume { get; }
        
        int HandPositionScoreReduction { get; }

        float QcprScore { get; }
        HintOfImprovement HintOrCompliment { get; }
        /// <summary>
        /// Nullable, unlike HintOrCompliment, so callers must handle the case where no flaw is set.
        /// </summary>
        HintOfImprovement? BiggestFlaw { get; }
        bool AnyActivity { get; }
    }
}
