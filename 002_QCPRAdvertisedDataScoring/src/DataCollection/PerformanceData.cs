/*
 * Holds one CPR performance sample: the compression and ventilation counts declared here, plus the
 * averages and score reductions inherited from NullablePerformanceData. AnyActivity and
 * AnyActivityAfter test whether any compressions or ventilations occurred for a given session
 * type, either in total or since an earlier sample. Copy duplicates every field into a new
 * instance, and Subtract builds the field-by-field difference between a current and a previous
 * sample.
 */
using System;
using QCPR.AdvertisedData.Scoring.Context;

namespace QCPR.AdvertisedData.Scoring.DataCollection
{
    public class PerformanceData : NullablePerformanceData
    {
        /// <summary>
        /// PackageCollection sets this to Sample when it builds a result from packets.
        /// </summary>
        public AggregationLevel AggregationLevel { get; set; }

        /// <summary>
        /// Count of all compressions detected
        /// </summary>
        public int Compressions { get; set; }

        /// <summary>
        /// Count of all compressions with adequate depth
        /// </summary>
        public int CompressionsWithAdequateDepth { get; set; }

        /// <summary>
        /// Count of all compressions that were leaned on.
        /// </summary>
        public int CompressionsWithLeaning { get; set; }
        /// <summary>
        /// Count of all ventilations detected
        /// </summary>
        public int Ventilations { get; set; }

        /// <summary>
        /// Count of all ventilations that were not given with too much volume.
        /// </summary>
        public int VentilationsWithAdequateVolume { get; set; }

        /// <summary>
        /// A compressions-only session looks only at compressions and a ventilations-only session
        /// only at ventilations; ThirtyTwo, the default, and any other type count either kind.
        /// </summary>
        public bool AnyActivity(SessionType sessionType = SessionType.ThirtyTwo)
        {
            var anyCompressions = (Compressions > 0);
            var anyVentilations = (Ventilations > 0);

            switch (sessionType)
            {
                case SessionType.CompressionsOnly: return anyCompressions;
                case SessionType.VentilationsOnly: return anyVentilations;
                default: return anyCompressions || anyVentilations;
            }
        }

        /// <summary>
        /// Compares the counts with last, which must not be null. For example, 12 compressions now
        /// against 10 before counts as activity in a compressions-only session.
        /// </summary>
        public bool AnyActivityAfter(PerformanceData last, SessionType sessionType)
        {
            var anyCompressions = (Compressions - last.Compressions > 0);
            var anyVentilations = (Ventilations - last.Ventilations > 0);

            switch (sessionType)
            {
                case SessionType.CompressionsOnly: return anyCompressions;
                case SessionType.VentilationsOnly: return anyVentilations;
                default: return anyCompressions || anyVentilations;
            }
        }

        /// <summary>
        /// Builds a new instance with every property set, so changing the copy's values leaves this
        /// sample unchanged.
        /// </summary>
        public PerformanceData Copy() => new PerformanceData{
            AggregationLevel = AggregationLevel,
            Compressions = Compressions,
            CompressionsWithAdequateDepth = CompressionsWithAdequateDepth,
            CompressionsWithLeaning = CompressionsWithLeaning,
            Ventilations = Ventilations,
            VentilationsWithAdequateVolume = VentilationsWithAdequateVolume,
            CompressionDepth = CompressionDepth,
            DepthScoreReduction = DepthScoreReduction,
            IncompleteReleaseScoreReduction = IncompleteReleaseScoreReduction,
            CompressionRate = CompressionRate,
            TooHighCompressionRateScoreReduction = TooHighCompressionRateScoreReduction,
            TooLowCompressionRateScoreReduction = TooLowCompressionRateScoreReduction,
            ExcessiveVentilationVolumeScoreReduction = ExcessiveVentilationVolumeScoreReduction,
            PercentNoFlowTime = PercentNoFlowTime,
            PerSetCompressionsScoreReduction = PerSetCompressionsScoreReduction,
            PerSetVentilationScoreReduction = PerSetVentilationScoreReduction,
            PreVentsTooFewScoreReduction = PreVentsTooFewScoreReduction,
            PreVentsTooManyScoreReduction = PreVentsTooManyScoreReduction,
            FlowFractionScoreReduction = FlowFractionScoreReduction,
            HandPositionScoreReduction = HandPositionScoreReduction
        };

        /// <summary>
        /// Each field of the result is current minus previous; AggregationLevel is not set and
        /// keeps its default.
        /// </summary>
        public static PerformanceData Subtract(PerformanceData current, PerformanceData previous)
        {
            // Integer counts subtract directly, so a previous count larger than the current one
            // gives a negative result.
            int MinBy(Func<PerformanceData,int> selectedProperty)
                => selectedProperty(current) - selectedProperty(previous);

            // A null on either side counts as 0, so the difference is never null: current 5 and
            // previous null give 5, and both null give 0.
            float DiffBy(Func<PerformanceData,float?> selectedProperty)
                => (selectedProperty(current) ?? 0) - (selectedProperty(previous) ?? 0);

            // Both arguments are read for every field, so neither may be null.
            return new PerformanceData
            {
                Compressions = MinBy(p => p.Compressions),
                CompressionsWithAdequateDepth = MinBy(p => p.CompressionsWithAdequateDepth),
                CompressionsWithLeaning = MinBy(p => p.CompressionsWithLeaning),
                Ventilations = MinBy(p => p.Ventilations),
                VentilationsWithAdequateVolume = MinBy(p => p.VentilationsWithAdequateVolume),
                CompressionDepth = DiffBy(p => p.CompressionDepth),
                DepthScoreReduction = DiffBy(p => p.DepthScoreReduction),
                IncompleteReleaseScoreReduction = DiffBy(p => p.IncompleteReleaseScoreReduction),
                CompressionRate = DiffBy(p => p.CompressionRate),
                TooHighCompressionRateScoreReduction = DiffBy(p => p.TooHighCompressionRateScoreReduction),
                TooLowCompressionRateScoreReduction = DiffBy(p => p.TooLowCompressionRateScoreReduction),
                ExcessiveVentilationVolumeScoreReduction = DiffBy(p => p.ExcessiveVentilationVolumeScoreReduction),
                PercentNoFlowTime = DiffBy(p => p.PercentNoFlowTime),
                PerSetCompressionsScoreReduction = DiffBy(p => p.PerSetCompressionsScoreReduction),
                PerSetVentilationScoreReduction = DiffBy(p => p.PerSetVentilationScoreReduction),
                PreVentsTooFewScoreReduction = DiffBy(p => p.PreVentsTooFewScoreReduction),
                PreVentsTooManyScoreReduction = DiffBy(p => p.PreVentsTooManyScoreReduction),
                FlowFractionScoreReduction = DiffBy(p => p.FlowFractionScoreReduction),
                HandPositionScoreReduction = DiffBy(p => p.HandPositionScoreReduction),
            };
        }
    }
}
