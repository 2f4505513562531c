/*
 * Defines the stored form of the CPR result figures shared by learners, recordings, sessions and
 * sub-sessions: receipt times, compression and ventilation counts, nullable percentages and
 * scores, an improvement hint and nullable score reductions. It has no
 * PerSetVentilationScoreReduction, which the transfer classes carry.
 */
using SharedAppWeb.Enums;
using System;

namespace SharedAppWeb.DbModels
{
    public class ResultBase
    {
        public DateTimeOffset FirstDataRecieved { get; set; }
        public DateTimeOffset LastDataRecieved { get; set; }
        /// <summary>
        /// Counts are non-nullable and start at zero, while the percentages and scores are
        /// nullable, so a missing value stays distinct from zero.
        /// </summary>
        public int Compressions { get; set; }
        public int CompressionsWithAdequateDepth { get; set; }
        public int CompressionsCompleteReleased { get; set; }
        public int CompressionsWithLeaning { get; set; }
        public int? CompressionDepth { get; set; }
        public int? CompressionRate { get; set; }
        public int? CompressionScore { get; set; }
        public int? PercentageCompressionsCompletelyReleased { get; set; }
        public int? PercentageCompressionsAdequateDepth { get; set; }
        public int Ventilations { get; set; }
        public int VentilationsWithTooMuchVolume { get; set; }
        public int VentilationsWithAdequateVolume { get; set; }
        public int? VentilationScore { get; set; }
        public int? PercentageVentilationsAdequateVolume { get; set; }
        public int? PercentageVentilationsTooMuchVolume { get; set; }
        public int? CprScore { get; set; }
        /// <summary>
        /// Non-nullable, so an unset hint is CompressDeeper, the zero member.
        /// </summary>
        public HintOfImprovement HintOfImprovement { get; set; }
        public int? CompressionFlowFractionScoreReduction { get; set; }
        public int? IncompleteCompressionReleaseScoreReduction { get; set; }
        public int? CompressionDepthScoreReduction { get; set; }
        public int? TooLowCompressionRateScoreReduction { get; set; }
        public int? TooHighCompressionRateScoreReduction { get; set; }
        public int? PerSetCompressionsScoreReduction { get; set; }
        public int? ExcessiveVentilationVolumeScoreReduction { get; set; }
        public int? InactivityScoreReduction { get; set; }
    }
}
