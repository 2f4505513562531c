using QCPR.AdvertisedData.Scoring.Context;
using QCPR.AdvertisedData.Scoring.Feedback;

namespace QCPR.AdvertisedData.Scoring.Records.Dtos
{
    /// <summary>
    /// Transfer copy of a PerformanceDataInterpretation.
    /// </summary>
    public class PerformanceDataInterpretationDto
    {
        public ScoringContext ScoringContext { get; set; }

        /// <summary>
        /// Reductions below are whole numbers, while the sample's own reductions, as
        /// FeedbackCellDebugData reads them, are nullable floats.
        /// </summary>
        public int Compressions { get; set; }
        public int CompressionsWithAdequateDepth { get; set; }
        public int CompressionsWithLeaning { get; set; }
        public int Ventilations { get; set; }
        /// <summary>
        /// Named without "With", unlike PerformanceData.VentilationsWithAdequateVolume.
        /// </summary>
        public int VentilationsAdequateVolume { get; set; }

        public int CompressionDepth { get; set; }
        public int DepthScoreReduction { get; set; }
        public int IncompleteReleaseScoreReduction { get; set; }
        public int CompressionRate { get; set; }
        public int TooHighCompressionRateScoreReduction { get; set; }
        public int TooLowCompressionRateScoreReduction { get; set; }
        public int PerSetCompressionsScoreReduction { get; set; }
        /// <summary>
        /// Plural "Ventilations", unlike the sample's PerSetVentilationScoreReduction.
        /// </summary>
        public int PerSetVentilationsScoreReduction { get; set; }
        public int PreVentsTooFewScoreReduction { get; set; }
        public int PreVentsTooManyScoreReduction { get; set; }
        public int ExcessiveVentilationVolumeScoreReduction { get; set; }
        public int FlowFractionScoreReduction { get; set; }
        public int PercentNoFlowTime { get; set; }
        public int HandPositionScoreReduction { get; set; }

        /// <summary>
        /// Only the scores are fractional; every other figure here is an int.
        /// </summary>
        public float CompressionScore { get; set; }
        public float VentilationScore { get; set; }

        public int CompressionsWithCompleteRelease { get; set; }
        public int VentilationsTooMuchVolume { get; set; }
        public int PercentCompleteReleased { get; set; }
        public int PercentAdequateDepth { get; set; }
        public int PercentAdequateVolume { get; set; }
        public int PercentTooMuchVolume { get; set; }

        public float QcprScore { get; set; }
        public HintOfImprovement HintOrCompliment { get; set; }
        /// <summary>
        /// Unlike HintOrCompliment, this may be left null.
        /// </summary>
        public HintOfImprovement? BiggestFlaw { get; set; }
        public bool AnyActivity { get; set; }
    }
}
