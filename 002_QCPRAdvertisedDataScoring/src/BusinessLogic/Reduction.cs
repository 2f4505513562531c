/*
 * The eleven score reductions a performance can receive; MatchHintsAndReductions maps each one to
 * a hint and a PerformanceData value, and ReductionManager filters them.
 */
namespace QCPR.AdvertisedData.Scoring.BusinessLogic
{
    public enum Reduction
    {
        CompressionDepth,
        IncompleteCompressionRelease,
        CompressionRateTooHigh,
        CompressionRateTooLow,
        CompressionsPerSet,
        FlowFraction,
        ExcessiveVentilationVolume,
        VentilationsPerSet,
        TooFewPreVentilations,
        TooManyPreVentilations,
        HandPosition
    }
}
