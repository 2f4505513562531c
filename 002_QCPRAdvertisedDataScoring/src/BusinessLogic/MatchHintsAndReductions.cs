/*
 * Translates between the Reduction enum and user-facing HintOfImprovement values, and picks, for
 * each reduction, the PerformanceData property that holds its score reduction. All three methods
 * are pure switches, and an unmapped input throws ArgumentOutOfRangeException instead of falling
 * back to a default. The two translations are not exact inverses. Every Reduction maps to one
 * hint, while both CompressDeeper and CompressionTooDeep map back to CompressionDepth, and hints
 * such as Good or UnKnown have no reduction at all.
 */
using System;
using QCPR.AdvertisedData.Scoring.DataCollection;
using QCPR.AdvertisedData.Scoring.Feedback;

namespace QCPR.AdvertisedData.Scoring.BusinessLogic
{
    public static class MatchHintsAndReductions
    {
        /// <summary>
        /// Each of the eleven Reduction members has a case, so only a value outside the declared
        /// members, such as a cast integer, reaches the default and throws. A new Reduction member
        /// needs a case here, in GetReductorForReduction and in ReductionManager.IncludeReduction.
        /// </summary>
        public static HintOfImprovement GetHintForReduction(Reduction reduction)
        {
            switch (reduction)
            {
                case Reduction.CompressionDepth:
                    return HintOfImprovement.CompressDeeper;
                case Reduction.IncompleteCompressionRelease:
                    return HintOfImprovement.IncompleteRelease;
                case Reduction.CompressionRateTooHigh:
                    return HintOfImprovement.TooHighRate;
                case Reduction.CompressionRateTooLow:
                    return HintOfImprovement.TooLowRate;
                case Reduction.CompressionsPerSet:
                    return HintOfImprovement.CompressionCycles;
                case Reduction.ExcessiveVentilationVolume:
                    return HintOfImprovement.VentilationVolume;
                case Reduction.VentilationsPerSet:
                    return HintOfImprovement.VentilationCycles;
                case Reduction.TooFewPreVentilations:
                    return HintOfImprovement.PreVentsTooFewScoreReduction;
                case Reduction.TooManyPreVentilations:
                    return HintOfImprovement.PreVentsTooManyScoreReduction;
                case Reduction.FlowFraction:
                    return HintOfImprovement.FlowFraction;
                case Reduction.HandPosition:
                    return HintOfImprovement.HandPosition;
                default:
                    throw new ArgumentOutOfRangeException(nameof(reduction), reduction, null);
            }
        }

        /// <summary>
        /// Only the twelve hints listed map to a reduction. Every other HintOfImprovement throws,
        /// including Good, VentilationVolumeGood, UnKnown and all the names after HandPosition. A
        /// round trip loses information: CompressionTooDeep gives CompressionDepth, which
        /// GetHintForReduction turns into CompressDeeper.
        /// </summary>
        public static Reduction GetReductionForHint(HintOfImprovement hint)
        {
            switch (hint)
            {
                case HintOfImprovement.CompressDeeper:
                    return Reduction.CompressionDepth;
                case HintOfImprovement.CompressionCycles:
                    return Reduction.CompressionsPerSet;
                case HintOfImprovement.IncompleteRelease:
                    return Reduction.IncompleteCompressionRelease;
                case HintOfImprovement.FlowFraction:
                    return Reduction.FlowFraction;
                // Has the same target as CompressDeeper, so both depth hints point at the single
                // CompressionDepth reduction.
                case HintOfImprovement.CompressionTooDeep:
                    return Reduction.CompressionDepth;
                case HintOfImprovement.TooHighRate:
                    return Reduction.CompressionRateTooHigh;
                case HintOfImprovement.TooLowRate:
                    return Reduction.CompressionRateTooLow;
                case HintOfImprovement.VentilationCycles:
                    return Reduction.VentilationsPerSet;
                case HintOfImprovement.VentilationVolume:
                    return Reduction.ExcessiveVentilationVolume;
                case HintOfImprovement.PreVentsTooFewScoreReduction:
                    return Reduction.TooFewPreVentilations;
                case HintOfImprovement.PreVentsTooManyScoreReduction:
                    return Reduction.TooManyPreVentilations;
                case HintOfImprovement.HandPosition:
                    return Reduction.HandPosition;
                default:
                    throw new ArgumentOutOfRangeException(nameof(hint), hint, null);
            }
        }

        /// <summary>
        /// Returns a selector rather than a value, so a caller can pick the delegate once and apply
        /// it to many PerformanceData instances; nothing is read until the delegate runs. The
        /// result is nullable, so the caller decides what a missing reduction means.
        /// </summary>
        public static Func<PerformanceData, float?> GetReductorForReduction(Reduction reduction)
        {
            switch (reduction)
            {
                case Reduction.CompressionDepth:
                    return p => p.DepthScoreReduction;
                case Reduction.IncompleteCompressionRelease:
                    return p => p.IncompleteReleaseScoreReduction;
                case Reduction.CompressionRateTooHigh:
                    return p => p.TooHighCompressionRateScoreReduction;
                case Reduction.CompressionRateTooLow:
                    return p => p.TooLowCompressionRateScoreReduction;
                case Reduction.CompressionsPerSet:
                    return p => p.PerSetCompressionsScoreReduction;
                case Reduction.ExcessiveVentilationVolume:
                    return p => p.ExcessiveVentilationVolumeScoreReduction;
                case Reduction.VentilationsPerSet:
                    return p => p.PerSetVentilationScoreReduction;
                case Reduction.TooFewPreVentilations:
                    return p => p.PreVentsTooFewScoreReduction;
                case Reduction.TooManyPreVentilations:
                    return p => p.PreVentsTooManyScoreReduction;
                case Reduction.FlowFraction:
                    return p => p.FlowFractionScoreReduction;
                case Reduction.HandPosition:
                    return p => p.HandPositionScoreReduction;
                default:
                    throw new ArgumentOutOfRangeException(nameof(reduction), reduction, null);
            }
        }
    }
}
