using System;
using System.Collections.Generic;
using QCPR.AdvertisedData.Scoring.DataCollection;
using QCPR.AdvertisedData.Scoring.Feedback;

namespace QCPR.AdvertisedData.Scoring.Records.Dtos
{
    /// <summary>
    /// Transfer copy of a Sample; the firmware version is its text, e.g. "1.4.2.165".
    /// </summary>
    public class SampleDto
    {
        public string ManikinName { get; set; }
        public string SensorId { get; set; }
        public string FirmwareVersion { get; set; }
        public DateTimeOffset FirstDataReceived { get; set; }
        public int FirstTimeStamp { get; set; }
        public int LastTimeStamp { get; set; }
        public int BatteryLevel { get; set; }
        public SensorState SensorState { get; set; }
        /// <summary>
        /// Nothing here sorts this list, so its order is whatever the producer put in.
        /// </summary>
        public List<KeyValuePair<HintOfImprovement, float>> AllFlawsDescending { get; set; }
        /// <summary>
        /// Null unless set.
        /// </summary>
        public PerformanceDataInterpretationDto Interpretation { get; set; }
    }
}
