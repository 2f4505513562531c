using QCPR.AdvertisedData.Scoring.Feedback;

namespace QCPR.AdvertisedData.Scoring.Records.Dtos
{
    /// <summary>
    /// Transfer copy of a RecordBase: the figures as they were read, plus the interpretation.
    /// </summary>
    public class RecordBaseDto
    {
        /// <summary>
        /// Set separately from the figures below; nothing here keeps the two in step.
        /// </summary>
        public PerformanceDataInterpretationDto Interpretation { get; set; }

        public int Compressions { get; set; }
        public int CompressionsWithAdequateDepth { get; set; }
        public int CompressionsWithLeaning { get; set; }
        public int CompressionDepth { get; set; }
        public int CompressionRate { get; set; }
        public int PercentAdequateDepth { get; set; }
        public int PercentCompleteReleased { get; set; }
        public int CompressionsWithCompleteRelease { get; set; }
        public float CompressionScore { get; set; }

        public int Ventilations { get; set; }
        public int VentilationsTooMuchVolume { get; set; }
        public int VentilationsAdequateVolume { get; set; }
        public int PercentAdequateVolume { get; set; }
        public int PercentTooMuchVolume { get; set; }
        public float VentilationScore { get; set; }

        public float CprScore { get; set; }
        /// <summary>
        /// Three roundings of one score, each set on its own; none is derived from CprScore here.
        /// </summary>
        public ScoreLevel ScoreLevelZeroDecimals { get; set; }
        public ScoreLevel ScoreLevelOneDecimal { get; set; }
        public ScoreLevel ScoreLevelTwoDecimals { get; set; }

        public HintOfImprovement Feedback { get; set; }
        public HintOfImprovement? BiggestFlaw { get; set; }
    }
}
