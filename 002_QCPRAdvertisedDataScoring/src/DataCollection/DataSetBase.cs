using System;
using QCPR.AdvertisedData.Scoring.MissingDependencies;

namespace QCPR.AdvertisedData.Scoring.DataCollection
{
    public abstract class DataSetBase
    {
        /// <summary>
        /// Little Anne manikins below this firmware do not send the extra fields, so subclasses
        /// leave those values null for them.
        /// </summary>
        protected readonly Version MajorFirmwareRevisonLittleAnne = new Version(1, 4, 2, 150);

        /// <summary>
        /// DataRecieved is the local receive time in UTC; TimeStamp is the value carried in the
        /// packet.
        /// </summary>
        internal DataSetBase(byte[] scanRecord)
        {
            DataRecieved = DateTime.UtcNow;
            TimeStamp = DeserializeTimeStamp(scanRecord);
        }

        public abstract DataSetType DataSetType { get; }

        public int TimeStamp { get; }

        public DateTimeOffset DataRecieved { get; }

        public override string ToString()
        {
            return $"{TimeStamp} {DataSetType}";
        }

        public static DataSetType DeserializeDataSetType(byte[] scanRecord)
        {
            // Byte 4 holds the packet type; a value with no matching enum name maps to Unknown.
            // TryParse alone accepts any number, so IsDefined is what turns, say, 5 into Unknown.
            var bytes = ByteParserHelper.GetU8(scanRecord, 4);

            return Enum.TryParse(bytes.ToString(), out DataSetType dataSetType) && Enum.IsDefined(typeof(DataSetType), dataSetType)
                ? dataSetType
                : DataSetType.Unknown;
        }

        /// <summary>
        /// Bytes 5-8 as an unsigned 32-bit value; the cast to int makes values above int.MaxValue
        /// negative.
        /// </summary>
        public static int DeserializeTimeStamp(byte[] scanRecord)
        {
            return (int)ByteParserHelper.GetU32(scanRecord, 5);
        }

        /// <summary>
        /// The upper bound is exclusive, so a byte of 255 (the default max) becomes null and is
        /// treated as not available.
        /// </summary>
        public static int? CheckBoundsUInt8(int x, int min = 0, int max = 255) => (x >= min) && (x < max) ? x : (int?)null;
    }
}
