// Stand-in for Zalrevel.PCL.Bluetooth: the fields of one advertisement, parsed from its raw bytes.
using System.Text;

namespace Zalrevel.PCL.Bluetooth.BLE
{
    /// <summary>
    /// What one advertisement says about a device. The raw advertisement (the scan record) is a
    /// sequence of AD structures [length][type][data...]:
    /// <list type="bullet">
    /// <item>0x08/0x09 local name: DeviceName (UTF-8);</item>
    /// <item>0xFF manufacturer specific data: company id (2 bytes, little-endian) = ManufacturerId,
    /// then the manikin's packet, and as its last two bytes the device type and the operating mode.
    /// ScanRecordOffset is the index of this structure's length byte, so the payload from there on
    /// has the packet type at byte 4.</item>
    /// </list>
    /// </summary>
    public class ManufacturerData
    {
        /// <summary>
        /// The maker's Bluetooth company id (0x01CA).
        /// </summary>
        private const int QcprManufacturerId = 458;

        private const byte ShortenedLocalName = 0x08;
        private const byte CompleteLocalName = 0x09;
        private const byte ManufacturerSpecific = 0xFF;

        public BleConstants.DeviceType DeviceType { get; set; }
        public int ManufacturerId { get; set; }
        public byte OperatingMode { get; set; }
        public string DeviceName { get; set; }

        /// <summary>
        /// The raw advertisement.
        /// </summary>
        public byte[] ScanRecord { get; private set; }

        /// <summary>
        /// Where the manufacturer specific structure starts in ScanRecord.
        /// </summary>
        public int ScanRecordOffset { get; private set; }

        public bool IsLittleBaby => DeviceType == BleConstants.DeviceType.QcprInfant;

        /// <summary>
        /// An adult manikin: the QCPR adult manikin or the feedback sensor.
        /// </summary>
        public bool IsLittleManikin => DeviceType == BleConstants.DeviceType.QcprAdult || DeviceType == BleConstants.DeviceType.QcprFeedback;

        public bool IsOperational => OperatingMode == (byte)BleConstants.QcprOperatingMode.Operational;

        /// <summary>
        /// Any QCPR device type, i.e. one that measures CPR.
        /// </summary>
        public bool HasQcprSensor => IsLittleManikin || IsLittleBaby;

        /// <summary>
        /// True for a device of the maker; when a name is given, its DeviceName must also equal it.
        /// </summary>
        public bool IsQcprCompatibleDevice(string deviceName = "")
        {
            return ManufacturerId == QcprManufacturerId && (string.IsNullOrEmpty(deviceName) || deviceName == DeviceName);
        }

        /// <summary>
        /// Reads the fields from a raw advertisement; a truncated structure ends the parse.
        /// </summary>
        public static ManufacturerData Parse(byte[] scanRecord)
        {
            var data = new ManufacturerData { ScanRecord = scanRecord };
            var manufacturerFound = false;
            var index = 0;
            while (index < scanRecord.Length && scanRecord[index] != 0 && index + scanRecord[index] < scanRecord.Length)
            {
                var length = scanRecord[index];
                var type = scanRecord[index + 1];
                var start = index + 2;
                var count = length - 1;

                if (type == ShortenedLocalName || type == CompleteLocalName)
                {
                    data.DeviceName = Encoding.UTF8.GetString(scanRecord, start, count);
                }
                else if (type == ManufacturerSpecific && count >= 2 && !manufacturerFound)
                {
                    manufacturerFound = true;
                    data.ScanRecordOffset = index;
                    data.ManufacturerId = scanRecord[start] | (scanRecord[start + 1] << 8);
                    if (count >= 4)
                    {
                        data.DeviceType = (BleConstants.DeviceType)scanRecord[start + count - 2];
                        data.OperatingMode = scanRecord[start + count - 1];
                    }
                }

                index += length + 1;
            }

            return data;
        }
    }
}
