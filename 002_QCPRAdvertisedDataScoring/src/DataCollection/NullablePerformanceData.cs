namespace QCPR.AdvertisedData.Scoring.DataCollection
{
    /// <summary>
    /// The measured values and score reductions of a sample, null when the manikin did not report
    /// them (a byte of 255, or a field an older Little Anne firmware does not send). Reductions are
    /// points taken off a score of 100.
    /// </summary>
    public class NullablePerformanceData
    {
        /// <summary>
        /// Average compression depth in mm.
        /// </summary>
        public float? CompressionDepth { get; set; }

        /// <summary>
        /// Average compression rate per minute.
        /// </summary>
        public float? CompressionRate { get; set; }

        public float? DepthScoreReduction { get; set; }

        public float? IncompleteReleaseScoreReduction { get; set; }

        public float? TooHighCompressionRateScoreReduction { get; set; }

        public float? TooLowCompressionRateScoreReduction { get; set; }

        public float? ExcessiveVentilationVolumeScoreReduction { get; set; }

        public float? PercentNoFlowTime { get; set; }

        public float? PerSetCompressionsScoreReduction { get; set; }

        public float? PerSetVentilationScoreReduction { get; set; }

        public float? PreVentsTooFewScoreReduction { get; set; }

        public float? PreVentsTooManyScoreReduction { get; set; }

        public float? FlowFractionScoreReduction { get; set; }

        public float? HandPositionScoreReduction { get; set; }
    }
}
