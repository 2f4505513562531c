using System.Collections.Generic;
using System.Linq;
using QCPR.AdvertisedData.Scoring.BusinessLogic;
using QCPR.AdvertisedData.Scoring.Context;
using QCPR.AdvertisedData.Scoring.CustomMath;
using QCPR.AdvertisedData.Scoring.DataCollection;
using QCPR.AdvertisedData.Scoring.Feedback;
using QCPR.AdvertisedData.Scoring.Records.Interfaces;
using QCPR.AdvertisedData.Scoring.Scoring;

namespace QCPR.AdvertisedData.Scoring.Records
{
    /// <summary>
    /// Scores performance data in a scoring context. Only the reductions that count in the context
    /// (ReductionManager) take points off: each multiplies the score by (100 - reduction) / 100.
    /// The compression score uses the compression reductions and needs at least 2 compressions,
    /// the ventilation score the ventilation reductions and at least 2 ventilations, otherwise it
    /// is 0. The QCPR score is the relevant one of the two, or both weighted for the manikin type.
    /// Values read as whole numbers; a value the manikin did not report reads as 0.
    /// </summary>
    public class PerformanceDataInterpretation : IPerformanceDataInterpretation
    {
        private static readonly Reduction[] VentilationReductions =
        {
            Reduction.ExcessiveVentilationVolume, Reduction.VentilationsPerSet,
            Reduction.TooFewPreVentilations, Reduction.TooManyPreVentilations
        };

        private readonly PerformanceData _data;
        private readonly DerivedPerformanceData _derived;

        public PerformanceDataInterpretation(PerformanceData data, ScoringContext scoringContext)
        {
            _data = data;
            _derived = new DerivedPerformanceData(data);
            ScoringContext = scoringContext;
            RelevantReductions = ReductionManager.GetRelevantReductions(scoringContext, data);

            var hints = RelevantReductions.Select(MatchHintsAndReductions.GetHintForReduction).ToList();
            var ventilationHints = VentilationReductions.Select(MatchHintsAndReductions.GetHintForReduction).ToList();
            CompressionScore = data.Compressions >= RequirementConstants.MINIMAL_AMOUNT_OF_COMPRESSIONS_REQUIRED_IN_CPR_SCORE
                ? NaiveScoring.GetScoreConsideringRelevantHintsOnly(data, hints.Except(ventilationHints).ToList())
                : 0;
            VentilationScore = data.Ventilations >= RequirementConstants.MINIMAL_AMOUNT_OF_VENTILATIONS_REQUIRED_IN_CPR_SCORE
                ? NaiveScoring.GetScoreConsideringRelevantHintsOnly(data, hints.Intersect(ventilationHints).ToList())
                : 0;
            QcprScore = scoringContext.BothCompressionsAndVentilationsAreRelevant
                ? CprScoreCalculator.GetNaiveCprScoreForManikinType(scoringContext.ManikinType, CompressionScore, VentilationScore)
                : scoringContext.CompressionsAreRevelant ? CompressionScore : VentilationScore;
            HintOrCompliment = NaiveScoring.GetHintConsideringRelevantHintsOnly(data, hints);
        }

        public ScoringContext ScoringContext { get; }

        /// <summary>
        /// The reductions that count in the context, in the order of Reductions.AllReduction.
        /// </summary>
        internal List<Reduction> RelevantReductions { get; }

        public int Compressions => _data.Compressions;
        public int CompressionsWithAdequateDepth => _data.CompressionsWithAdequateDepth;
        public int CompressionsWithLeaning => _data.CompressionsWithLeaning;
        public int Ventilations => _data.Ventilations;
        public int VentilationsAdequateVolume => _data.VentilationsWithAdequateVolume;

        public int CompressionDepth => Whole(_data.CompressionDepth);
        public int DepthScoreReduction => Whole(_data.DepthScoreReduction);
        public int IncompleteReleaseScoreReduction => Whole(_data.IncompleteReleaseScoreReduction);
        public int CompressionRate => Whole(_data.CompressionRate);
        public int TooHighCompressionRateScoreReduction => Whole(_data.TooHighCompressionRateScoreReduction);
        public int TooLowCompressionRateScoreReduction => Whole(_data.TooLowCompressionRateScoreReduction);
        public int PerSetCompressionsScoreReduction => Whole(_data.PerSetCompressionsScoreReduction);
        public int PerSetVentilationsScoreReduction => Whole(_data.PerSetVentilationScoreReduction);
        public int PreVentsTooFewScoreReduction => Whole(_data.PreVentsTooFewScoreReduction);
        public int PreVentsTooManyScoreReduction => Whole(_data.PreVentsTooManyScoreReduction);
        public int ExcessiveVentilationVolumeScoreReduction => Whole(_data.ExcessiveVentilationVolumeScoreReduction);
        public int FlowFractionScoreReduction => Whole(_data.FlowFractionScoreReduction);
        public int PercentNoFlowTime => Whole(_data.PercentNoFlowTime);
        public int HandPositionScoreReduction => Whole(_data.HandPositionScoreReduction);

        public float CompressionScore { get; }
        public float VentilationScore { get; }

        public int CompressionsWithCompleteRelease => _derived.CompressionsWithCompleteRelease;
        public int VentilationsTooMuchVolume => _derived.VentilationsTooMuchVolume;
        public int PercentCompleteReleased => _derived.PercentCompleteReleased;
        public int PercentAdequateDepth => _derived.PercentAdequateDepth;
        public int PercentAdequateVolume => _derived.PercentAdequateVolume;
        public int PercentTooMuchVolume => _derived.PercentTooMuchVolume;

        public float QcprScore { get; }

        /// <summary>
        /// The hint of the largest relevant reduction, Good when none takes off points.
        /// </summary>
        public HintOfImprovement HintOrCompliment { get; }

        public HintOfImprovement? BiggestFlaw => HintOrCompliment == HintOfImprovement.Good ? (HintOfImprovement?)null : HintOrCompliment;

        public bool AnyActivity => _data.AnyActivity(ScoringContext.SessionType);

        /// <summary>
        /// The performance data as it was interpreted.
        /// </summary>
        public PerformanceData GetFacts() => _data;

        /// <summary>
        /// A copy of the performance data without the reductions that do not count in this context.
        /// </summary>
        public PerformanceData GetRelevantData()
        {
            var relevant = _data.Copy();
            foreach (var reduction in Reductions.AllReduction.Except(RelevantReductions))
            {
                switch (reduction)
                {
                    case Reduction.CompressionDepth: relevant.DepthScoreReduction = null; break;
                    case Reduction.IncompleteCompressionRelease: relevant.IncompleteReleaseScoreReduction = null; break;
                    case Reduction.CompressionRateTooHigh: relevant.TooHighCompressionRateScoreReduction = null; break;
                    case Reduction.CompressionRateTooLow: relevant.TooLowCompressionRateScoreReduction = null; break;
                    case Reduction.CompressionsPerSet: relevant.PerSetCompressionsScoreReduction = null; break;
                    case Reduction.FlowFraction: relevant.FlowFractionScoreReduction = null; break;
                    case Reduction.ExcessiveVentilationVolume: relevant.ExcessiveVentilationVolumeScoreReduction = null; break;
                    case Reduction.VentilationsPerSet: relevant.PerSetVentilationScoreReduction = null; break;
                    case Reduction.TooFewPreVentilations: relevant.PreVentsTooFewScoreReduction = null; break;
                    case Reduction.TooManyPreVentilations: relevant.PreVentsTooManyScoreReduction = null; break;
                    case Reduction.HandPosition: relevant.HandPositionScoreReduction = null; break;
                }
            }
            return relevant;
        }

        private static int Whole(float? value) => Rounding.RoundToInt(value ?? 0);
    }
}
