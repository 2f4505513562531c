/*
 * Parses a scoring scan record: compression totals read with GetU16 at bytes 9, 11 and 13, average
 * rate and depth read with GetU8 at bytes 15 and 16, and the ventilation total read with GetU16 at
 * byte 18. Byte 17, the no-flow percentage, is read only for non-Little Anne manikins or for
 * Little Anne firmware at or above the base threshold.
 */
using System;
using QCPR.AdvertisedData.Scoring.MissingDependencies;

namespace QCPR.AdvertisedData.Scoring.DataCollection
{
    internal class ScoringDataSet : DataSetBase
    {
        public ScoringDataSet(byte[] scanRecord, Version fw, bool isLittleAnne)
            : base(scanRecord)
        {
            TotalCompressions = ByteParserHelper.GetU16(scanRecord, 9);
            TotalCompressionsWithAdequateDepth = ByteParserHelper.GetU16(scanRecord, 11);
            TotalCompressionsWithLeaning = ByteParserHelper.GetU16(scanRecord, 13);

            AverageCompressionRate = ByteParserHelper.GetU8(scanRecord, 15);
            AverageCompressionDepth = ByteParserHelper.GetU8(scanRecord, 16);
            TotalVentilations = ByteParserHelper.GetU16(scanRecord, 18);

            if (!isLittleAnne || (fw >= MajorFirmwareRevisonLittleAnne))
            {
                // Only values from 0 to 254 are kept; a raw 255 or a skipped read leaves this
                // null, and PackageCollection passes it on as PercentNoFlowTime.
                PercentNoFlowTime = CheckBoundsUInt8(ByteParserHelper.GetU8(scanRecord, 17));
            }
        }

        public override DataSetType DataSetType => DataSetType.DataSetScoring;

        public int TotalCompressions { get; }

        public int TotalCompressionsWithAdequateDepth { get; }

        public int TotalCompressionsWithLeaning { get; }

        public int TotalVentilations { get; }

        public int AverageCompressionRate { get; }
        public int AverageCompressionDepth { get; }

        public int? PercentNoFlowTime { get; }

        public override string ToString()
        {
            return $"{base.ToString()} {TotalCompressions} {TotalCompressionsWithAdequateDepth} {TotalCompressionsWithLeaning} {AverageCompressionRate} {AverageCompressionDepth} {TotalVentilations} {PercentNoFlowTime}";
        }
    }
}
