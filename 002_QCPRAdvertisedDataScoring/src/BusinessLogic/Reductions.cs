/*
 * Exposes one shared list of eleven score reductions, covering compression depth, release, rate,
 * per-set counts, hand position, flow fraction and ventilation checks.
 */
using System.Collections.Generic;

namespace QCPR.AdvertisedData.Scoring.BusinessLogic
{
    public static class Reductions
    {
        /// <summary>
        /// The getter returns the same mutable List instance on every read, so a caller that adds
        /// or removes items changes it for every other user.
        /// </summary>
        public static List<Reduction> AllReduction { get; } = new List<Reduction>
        {
            Reduction.CompressionDepth, 
            Reduction.IncompleteCompressionRelease,
            Reduction.CompressionRateTooHigh,
            Reduction.CompressionRateTooLow,
            Reduction.CompressionsPerSet,
            Reduction.HandPosition,
            Reduction.FlowFraction,
            Reduction.ExcessiveVentilationVolume,
            Reduction.VentilationsPerSet,
            Reduction.TooFewPreVentilations,
            Reduction.TooManyPreVentilations
        };
    }
}
