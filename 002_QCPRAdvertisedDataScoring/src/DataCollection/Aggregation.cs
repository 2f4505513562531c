using System;
using System.Collections.Generic;
using System.Linq;

namespace QCPR.AdvertisedData.Scoring.DataCollection
{
    /// <summary>
    /// Combines performance data: the samples of one recording, the recordings or results of one
    /// learner, and the results of a group. Counts are whole numbers; measured values and
    /// reductions are averaged over the records that report them and stay null when none does.
    /// </summary>
    internal static class Aggregation
    {
        /// <summary>
        /// Each measured value with the count that weighs it when records are combined: compression
        /// values by compressions, ventilation values by ventilations.
        /// </summary>
        private static readonly (Func<PerformanceData, float?> Get, Action<PerformanceData, float?> Set, bool PerVentilation)[] Values =
        {
            (p => p.CompressionDepth, (p, v) => p.CompressionDepth = v, false),
            (p => p.CompressionRate, (p, v) => p.CompressionRate = v, false),
            (p => p.DepthScoreReduction, (p, v) => p.DepthScoreReduction = v, false),
            (p => p.IncompleteReleaseScoreReduction, (p, v) => p.IncompleteReleaseScoreReduction = v, false),
            (p => p.TooHighCompressionRateScoreReduction, (p, v) => p.TooHighCompressionRateScoreReduction = v, false),
            (p => p.TooLowCompressionRateScoreReduction, (p, v) => p.TooLowCompressionRateScoreReduction = v, false),
            (p => p.PercentNoFlowTime, (p, v) => p.PercentNoFlowTime = v, false),
            (p => p.PerSetCompressionsScoreReduction, (p, v) => p.PerSetCompressionsScoreReduction = v, false),
            (p => p.FlowFractionScoreReduction, (p, v) => p.FlowFractionScoreReduction = v, false),
            (p => p.HandPositionScoreReduction, (p, v) => p.HandPositionScoreReduction = v, false),
            (p => p.ExcessiveVentilationVolumeScoreReduction, (p, v) => p.ExcessiveVentilationVolumeScoreReduction = v, true),
            (p => p.PerSetVentilationScoreReduction, (p, v) => p.PerSetVentilationScoreReduction = v, true),
            (p => p.PreVentsTooFewScoreReduction, (p, v) => p.PreVentsTooFewScoreReduction = v, true),
            (p => p.PreVentsTooManyScoreReduction, (p, v) => p.PreVentsTooManyScoreReduction = v, true),
        };

        /// <summary>
        /// One recording from its samples, which carry the manikin's running totals: the counts are
        /// the last sample's totals less the offset, the values are the plain mean over the samples.
        /// No samples give an empty record.
        /// </summary>
        public static PerformanceData AggregateSamples(List<PerformanceData> samples, PerformanceData offset)
        {
            var result = new PerformanceData { AggregationLevel = AggregationLevel.Individual };
            if (!samples.Any()) return result;

            var last = samples.Last();
            SetCounts(result, count => count(last) - count(offset));
            SetValues(result, samples, weighted: false);
            return result;
        }

        /// <summary>
        /// Recordings or results of one learner, or of a whole session: counts are summed, values
        /// are averaged weighted by their counts.
        /// </summary>
        public static PerformanceData AggregatePerformanceData(IEnumerable<PerformanceData> data)
        {
            var items = data.ToList();
            var result = new PerformanceData { AggregationLevel = AggregationLevel.Subsession };
            SetCounts(result, count => items.Sum(count));
            SetValues(result, items, weighted: true);
            return result;
        }

        /// <summary>
        /// The average learner of one round: counts are the rounded mean per learner, values are
        /// averaged weighted by their counts, so a learner without compressions does not change the
        /// compression values.
        /// </summary>
        public static PerformanceData MakeWeightedAverage(IEnumerable<PerformanceData> data)
        {
            var items = data.ToList();
            var result = new PerformanceData { AggregationLevel = AggregationLevel.GroupAverage };
            if (!items.Any()) return result;

            SetCounts(result, count => (int)Math.Round(items.Average(count)));
            SetValues(result, items, weighted: true);
            return result;
        }

        private static void SetCounts(PerformanceData result, Func<Func<PerformanceData, int>, int> combine)
        {
            result.Compressions = combine(p => p.Compressions);
            result.CompressionsWithAdequateDepth = combine(p => p.CompressionsWithAdequateDepth);
            result.CompressionsWithLeaning = combine(p => p.CompressionsWithLeaning);
            result.Ventilations = combine(p => p.Ventilations);
            result.VentilationsWithAdequateVolume = combine(p => p.VentilationsWithAdequateVolume);
        }

        /// <summary>
        /// When the weights of the records reporting a value add up to zero, their plain mean is used.
        /// </summary>
        private static void SetValues(PerformanceData result, List<PerformanceData> items, bool weighted)
        {
            foreach (var (get, set, perVentilation) in Values)
            {
                var reporting = items.Where(p => get(p).HasValue).ToList();
                if (!reporting.Any()) continue;

                float Weight(PerformanceData p) => !weighted ? 1 : perVentilation ? p.Ventilations : p.Compressions;
                var totalWeight = reporting.Sum(Weight);
                set(result, totalWeight > 0
                    ? reporting.Sum(p => Weight(p) * get(p).Value) / totalWeight
                    : reporting.Average(p => get(p).Value));
            }
        }
    }
}
