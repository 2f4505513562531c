using System;
using QCPR.AdvertisedData.Scoring.DataCollection;

namespace QCPR.AdvertisedData.Scoring.Feedback
{
    /// <summary>
    /// What a cell was last fed with, so a UI can show why it is not coloured as expected.
    /// </summary>
    public class FeedbackCellDebugData
    {
        /// <summary>
        /// The figures below read latestCompleteSample on every access rather than being copied
        /// here; before the first complete sample it is the empty record.
        /// </summary>
        public FeedbackCellDebugData(Guid? bluetoothDeviceId, string name, PerformanceData latestCompleteSample)
        {
            BluetoothDeviceId = bluetoothDeviceId;
            Name = name;
            LatestCompleteSample = latestCompleteSample;
        }

        public Guid? BluetoothDeviceId { get; }

        public string Name { get; }

        /// <summary>
        /// The sensor's last complete sample, an empty record before the first one.
        /// </summary>
        public PerformanceData LatestCompleteSample { get; }

        public int Compressions => LatestCompleteSample.Compressions;
        public int Ventilations => LatestCompleteSample.Ventilations;
        public int VentilationsWithAdequateVolume => LatestCompleteSample.VentilationsWithAdequateVolume;
        public int CompressionsWithAdequateDepth => LatestCompleteSample.CompressionsWithAdequateDepth;
        public int CompressionsWithLeaning => LatestCompleteSample.CompressionsWithLeaning;
        /// <summary>
        /// The reductions stay nullable as in the sample, so a null reduction reaches the UI
        /// unchanged.
        /// </summary>
        public float? DepthScoreReduction => LatestCompleteSample.DepthScoreReduction;
        public float? IncompleteReleaseScoreReduction => LatestCompleteSample.IncompleteReleaseScoreReduction;
        /// <summary>
        /// Named without "Score", unlike FlowFractionScoreReduction, the sample member it reads.
        /// </summary>
        public float? FlowFractionReduction => LatestCompleteSample.FlowFractionScoreReduction;
        public float? PerSetVentilationScoreReduction => LatestCompleteSample.PerSetVentilationScoreReduction;
        public float? TooLowCompressionRateScoreReduction => LatestCompleteSample.TooLowCompressionRateScoreReduction;
        public float? TooHighCompressionRateScoreReduction => LatestCompleteSample.TooHighCompressionRateScoreReduction;
        public float? PerSetCompressionsScoreReduction => LatestCompleteSample.PerSetCompressionsScoreReduction;
        public float? ExcessiveVentilationVolumeScoreReduction => LatestCompleteSample.ExcessiveVentilationVolumeScoreReduction;
        public float? PreVentsTooFewScoreReduction => LatestCompleteSample.PreVentsTooFewScoreReduction;
        public float? PreVentsTooManyScoreReduction => LatestCompleteSample.PreVentsTooManyScoreReduction;
    }
}
