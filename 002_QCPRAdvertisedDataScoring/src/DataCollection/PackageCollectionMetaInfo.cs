/*
 * An immutable snapshot of a collection's firmware version, sensor state, battery level and
 * device-info timestamp, built by PackageCollection.ExtractPackageMetaInfo from its parsed
 * device-info record.
 */
using System;
namespace QCPR.AdvertisedData.Scoring.DataCollection
{
    internal class PackageCollectionMetaInfo
    {
        public PackageCollectionMetaInfo(Version fw, SensorState sensorState, int batteryLevel, int firstTimeStamp)
        {
            FirmwareVersion = fw;
            SensorState = sensorState;
            BatteryLevel = batteryLevel;
            TimeStamp= firstTimeStamp;
        }
        public Version FirmwareVersion { get; }

        public SensorState SensorState { get; }

        public int BatteryLevel { get; }

        public int TimeStamp { get; }
    }
}
