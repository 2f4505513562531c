using System.Linq;
using System.Text;

namespace QCPR.AdvertisedData.Scoring.DataCollection
{
    /// <summary>
    /// Container for the advertised data from the UDI Data Set <see cref="DataSetType.DataSetUid"/>
    /// </summary>
    public class UdiDataSet : DataSetBase
    {

        /// <summary>
        /// The UDI starts right after the nine header bytes that the other data sets also skip.
        /// </summary>
        private const int scanRecordOffset = 9;
        private const int maxBytesInUdi = 11;
        private const int hexCharsPerByte = 2;

        public UdiDataSet(byte[] scanRecord)
            : base(scanRecord)
        {
            SensorId = DeserializeUdi(scanRecord);
        }

        /// <summary>
        ///     Gets the type of the data set covered by this package.
        /// </summary>
        public override DataSetType DataSetType
        {
            get { return DataSetType.DataSetUid; }
        }

        /// <summary>
        /// Gets or sets the UDI of the sensor
        /// </summary>
        public string SensorId { get; set; }

        /// <summary>
        /// Extracts the relevant bytes from the scan record and return a string
        /// </summary>
        /// <param name="scanRecord">The scan record to read from</param>
        /// <returns>Sensor UDI as a lowercase hex string, or null if the scan record is too short</returns>
        public static string DeserializeUdi(byte[] scanRecord)
        {
            // A record shorter than 20 bytes gives null rather than a partial identifier.
            if (scanRecord.Length < scanRecordOffset + maxBytesInUdi)
                return null;

            // The bytes are reversed so that the last byte on air becomes the first pair of hex
            // digits; eleven bytes always give 22 characters.
            var udi = scanRecord
                .Skip(scanRecordOffset)
                .Take(maxBytesInUdi)
                .Reverse();
            var stringBuilder = new StringBuilder(maxBytesInUdi * hexCharsPerByte);

            foreach (var u in udi)
            {
                // The x2 format pads each byte to two lowercase digits, so 0x0A becomes "0a" and
                // not "a".
                stringBuilder.AppendFormat("{0:x2}", u);
            }
            return stringBuilder.ToString();
        }

        public override string ToString()
        {
            return base.ToString() + " " + SensorId;
        }
    }
}
