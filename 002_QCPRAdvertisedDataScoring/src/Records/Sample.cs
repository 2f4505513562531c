using System;
using System.Collections.Generic;
using QCPR.AdvertisedData.Scoring.DataCollection;
using QCPR.AdvertisedData.Scoring.Feedback;
using QCPR.AdvertisedData.Scoring.Records.Interfaces;

namespace QCPR.AdvertisedData.Scoring.Records
{
    /// <summary>
    /// One manikin's data at a moment (an active learner's latest sample, or a finished recording
    /// kept for research), with the sensor's state at that time.
    /// </summary>
    public class Sample : ISample
    {
        public string ManikinName { get; set; }
        public string SensorId { get; set; }
        public Version FirmwareVersion { get; set; }
        public DateTimeOffset FirstDataReceived { get; set; }
        public int FirstTimeStamp { get; set; }
        public int LastTimeStamp { get; set; }
        public int BatteryLevel { get; set; }
        public SensorState SensorState { get; set; }
        public List<KeyValuePair<HintOfImprovement, float>> AllFlawsDescending { get; set; }
        public PerformanceDataInterpretation Interpretation { get; set; }
    }
}
