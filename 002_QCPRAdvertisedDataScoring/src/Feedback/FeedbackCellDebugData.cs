using System;
using QCPR.AdvertisedData.Scoring.DataCollection;

namespace QCPR.AdvertisedData.Scoring.Feedback
{
    /// <summary>
    /// What a cell was last fed with, so a UI can show why it is not coloured as expected.
    /// </summary>
    public class FeedbackCellDebugData
    {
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
    }
}
