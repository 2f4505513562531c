/*
 * Chooses which reductions apply to a scoring context and its performance data. It filters the
 * full reduction list through IncludeReduction, which hands the time- and profile-gated cases to
 * the per-set and flow fraction helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QCPR.AdvertisedData.Scoring.Context;
using QCPR.AdvertisedData.Scoring.DataCollection;

namespace QCPR.AdvertisedData.Scoring.BusinessLogic
{
    public static class ReductionManager
    {
        public static List<Reduction> GetRelevantReductions(ScoringContext context, PerformanceData data)
        {
            // Keeps the order of Reductions.AllReduction and builds a new list on each call.
            return Reductions.AllReduction.Where(reduction => IncludeReduction(reduction, context, data)).ToList();
        }

        /// <summary>
        /// The Neutral profile returns true for every reduction, including the pre-ventilation ones
        /// that every other profile excludes. Otherwise the compression reductions follow
        /// CompressionsAreRevelant, hand position also needs a manikin that supports it, and
        /// ventilation volume follows VentilationsAreRelevant.
        /// </summary>
        public static bool IncludeReduction(Reduction reduction, ScoringContext context, PerformanceData data)
        {
            if (context.Profile == ScoringAndFeedbackProfile.Neutral)
            {
                return true;
            }

            switch (reduction)
            {
                case Reduction.CompressionDepth:
                case Reduction.IncompleteCompressionRelease:
                case Reduction.CompressionRateTooHigh:
                case Reduction.CompressionRateTooLow:
                    return context.CompressionsAreRevelant;
                case Reduction.HandPosition:
                    return context.CompressionsAreRevelant &&
                           HandPositionLogic.ManikinSupportsHandPosition(context.ManikinType);
                case Reduction.ExcessiveVentilationVolume:    
                    return context.VentilationsAreRelevant;
                case Reduction.TooFewPreVentilations:
                case Reduction.TooManyPreVentilations:
                    return false;
                case Reduction.CompressionsPerSet:
                case Reduction.VentilationsPerSet:
                    return PerSetReductionHelper.DoIncludePerSetReductions(context);
                case Reduction.FlowFraction:
                    return FlowFractionReductionHelper.DoIncludeFlowFraction(context, data);
                default:
                    throw new ArgumentOutOfRangeException(nameof(reduction), reduction, null);
            }
        }
    }
}
