using System;
using QCPR.AdvertisedData.Scoring.MissingDependencies;

namespace QCPR.AdvertisedData.Scoring.DataCollection
{
    public class DeviceInfoDataSet : DataSetBase
    {
        public DeviceInfoDataSet(byte[] scanRecord, Version fw, bool isLittleAnne)
            : base(scanRecord)
        {
            FirmwareVersion = DeserializeFirmwareVersion(scanRecord);
            SensorState = GetSensorStateFromUint8(scanRecord);
            BatteryLevel = DeserializeBatteryLevel(scanRecord);

            // For a Little Anne with a null fw, the >= comparison against a non-null Version is
            // false, so the reductions stay null.
            if (!isLittleAnne || (fw >= MajorFirmwareRevisonLittleAnne))
            {
                // CheckBoundsUInt8 keeps values from 0 to 254; a raw 255 becomes null.
                CompressionFlowFractionScoreReduction  = CheckBoundsUInt8(ByteParserHelper.GetU8(scanRecord, 15));
                ExcessiveVentilationVolumeScoreReduction = CheckBoundsUInt8(ByteParserHelper.GetU8(scanRecord, 16));
                HandPositionScoreReduction = CheckBoundsUInt8(ByteParserHelper.GetU8(scanRecord, 17));
                PreVentsTooFewScoreReduction = CheckBoundsUInt8(ByteParserHelper.GetU8(scanRecord, 18));
                PreVentsTooManyScoreReduction = CheckBoundsUInt8(ByteParserHelper.GetU8(scanRecord, 19));
            }
        }

        public override DataSetType DataSetType => DataSetType.DeviceInfo;

        public Version FirmwareVersion { get; }

        public int BatteryLevel { get; }

        public SensorState SensorState { get; internal set; }

        public int? HandPositionScoreReduction { get; }

        public int? CompressionFlowFractionScoreReduction { get; }

        public int? ExcessiveVentilationVolumeScoreReduction { get; }

        public int? PreVentsTooFewScoreReduction { get; }

        public int? PreVentsTooManyScoreReduction { get; }

        public static Version DeserializeFirmwareVersion(byte[] scanRecord)
        {
            // Any other packet type returns null, so a scoring or statistics record never yields a
            // version.
            if (DeserializeDataSetType(scanRecord) != DataSetType.DeviceInfo)
            {
                return null;
            }

            var firmwareVersionString = $"{ByteParserHelper.GetU8(scanRecord, 9)}.{ByteParserHelper.GetU8(scanRecord, 10)}.{ByteParserHelper.GetU8(scanRecord, 11)}.{ByteParserHelper.GetU8(scanRecord, 12)}";
            return new Version(firmwareVersionString);
        }

        public override string ToString()
        {
            return $"{base.ToString()} {FirmwareVersion} {SensorState} {BatteryLevel} {CompressionFlowFractionScoreReduction}" +
                $"{ExcessiveVentilationVolumeScoreReduction} {PreVentsTooFewScoreReduction} {PreVentsTooManyScoreReduction}" + 
                $"{HandPositionScoreReduction}";
        }

        public static int DeserializeBatteryLevel(byte[] scanRecord)
        {
            return ByteParserHelper.GetU8(scanRecord, 14);
        }

        private SensorState GetSensorStateFromUint8(byte[] scanRecord)
        {
            var rawSensorState = ByteParserHelper.GetU8(scanRecord, 13);

            // Only 14 and 15 are recognised; every other byte value maps to Unknown.
            switch (rawSensorState)
            {
                case 14:
                    return SensorState.InProgress;
                case 15:
                    return SensorState.InActive;
                default:
                    return SensorState.Unknown;
            }
        }
    }
}
