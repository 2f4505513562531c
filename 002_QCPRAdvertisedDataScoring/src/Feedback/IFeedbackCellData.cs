/*
 * Settable display data for one sensor's feedback cell: device and sensor ids, the name and
 * whether several manikins share it, firmware, battery and power flags, activity, an optional
 * hint, sensor state and debug data.
 */
using System;
using QCPR.AdvertisedData.Scoring.DataCollection;

namespace QCPR.AdvertisedData.Scoring.Feedback
{
    public interface IFeedbackCellData
    {
        Guid? BluetoothDeviceId { get; set; }
        string SensorId { get; set; }
        bool FirmwareUpToDate { get; set; }
        string Name { get; set; }
        bool MultipleManikinsWithThisName { get; set; }
        bool AnyActivity { get; set; }
        HintOfImprovement? HintOfImprovement { get; set; }
        bool LowBattery { get; set; }
        SensorState SensorState { get; set; }
        bool SensorIsTurnedOff { get; set; }
        FeedbackCellDebugData DebugData { get; set; }
    }
}
