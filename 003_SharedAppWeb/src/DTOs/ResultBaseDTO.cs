/*
 * Implements IResultBaseDTO with auto-properties and serves as the base for learner, recording and
 * grouped result transfer objects. It matches DbModels.ResultBase field for field except
 * PerSetVentilationScoreReduction, which only this side has.
 */
using SharedAppWeb.Enums;
using System;

namespace SharedAppWeb.DTOs
{
    public class ResultBaseDTO : IResultBaseDTO
    {
        /// <summary>
        /// Nothing here checks that the first receipt time is not later than the last.
        /// </summary>
        public DateTimeOffset FirstDataRecieved { get; set; }
        public DateTimeOffset LastDataRecieved { get; set; }
        /// <summary>
        /// Counts are non-nullable and start at zero, while the percentages and scores below are
        /// nullable, so an unscored result differs from a score of zero.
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
        /// Non-nullable, so a hint that is never set reads as CompressDeeper, the enum's zero
        /// member.
        /// </summary>
        public HintOfImprovement HintOfImprovement { get; set; }
        /// <summary>
        /// Each reduction is nullable, so a null means no value for that cause rather than a
        /// reduction of zero.
        /// </summary>
        public int? CompressionFlowFractionScoreReduction { get; set; }
        public int? IncompleteCompressionReleaseScoreReduction { get; set; }
        public int? CompressionDepthScoreReduction { get; set; }
        public int? TooLowCompressionRateScoreReduction { get; set; }
        public int? TooHighCompressionRateScoreReduction { get; set; }
        public int? PerSetCompressionsScoreReduction { get; set; }
        public int? PerSetVentilationScoreReduction { get; set; }
        public int? ExcessiveVentilationVolumeScoreReduction { get; set; }
        public int? InactivityScoreReduction { get; set; }
    }
}
