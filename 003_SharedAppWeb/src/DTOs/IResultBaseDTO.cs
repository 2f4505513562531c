/*
 * Declares the contract for one set of CPR result figures: first and last receipt times,
 * compression and ventilation counts, nullable percentages and scores, an improvement hint, and
 * nullable score reductions by cause. ResultBaseDTO implements it, and learner, recording, session
 * and sub-session transfer objects get these fields by inheriting from that class.
 */
using SharedAppWeb.Enums;
using System;

namespace SharedAppWeb.DTOs
{
    public interface IResultBaseDTO
    {
        DateTimeOffset FirstDataRecieved { get; set; }
        DateTimeOffset LastDataRecieved { get; set; }
        int Compressions { get; set; }
        int CompressionsWithAdequateDepth { get; set; }
        int CompressionsCompleteReleased { get; set; }
        int CompressionsWithLeaning { get; set; }
        /// <summary>
        /// From here the figures are nullable, so a missing value stays distinct from zero, while
        /// the raw counts above always hold a number.
        /// </summary>
        int? CompressionDepth { get; set; }
        int? CompressionRate { get; set; }
        int? CompressionScore { get; set; }
        int? PercentageCompressionsCompletelyReleased { get; set; }
        int? PercentageCompressionsAdequateDepth { get; set; }

        int Ventilations { get; set; }
        int VentilationsWithTooMuchVolume { get; set; }
        int VentilationsWithAdequateVolume { get; set; }
        int? VentilationScore { get; set; }
        int? PercentageVentilationsAdequateVolume { get; set; }
        int? PercentageVentilationsTooMuchVolume { get; set; }
        int? CprScore { get; set; }

        HintOfImprovement HintOfImprovement { get; set; }
        int? CompressionFlowFractionScoreReduction { get; set; }
        int? IncompleteCompressionReleaseScoreReduction { get; set; }
        int? CompressionDepthScoreReduction { get; set; }
        int? TooLowCompressionRateScoreReduction { get; set; }
        int? TooHighCompressionRateScoreReduction { get; set; }
        int? PerSetCompressionsScoreReduction { get; set; }
        /// <summary>
        /// DbModels.ResultBase has no property of this name, so this value has nothing to copy to
        /// or from there.
        /// </summary>
        int? PerSetVentilationScoreReduction { get; set; }
        int? ExcessiveVentilationVolumeScoreReduction { get; set; }
        int? InactivityScoreReduction { get; set; }
    }
}
