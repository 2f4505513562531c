// Stand-in for Zalrevel.PCL.BLE.DFU: the Bluetooth SIG Device Information service (0x180A).
using System;
using System.Text;
using Zalrevel.PCL.Bluetooth.BLE;

namespace Zalrevel.PCL.BLE.DFU
{
    public static class DeviceInformationService
    {
        public static readonly Guid ServiceId = GattUuid.FromShort(0x180A);

        /// <summary>
        /// Firmware Revision String characteristic (0x2A26).
        /// </summary>
        public static readonly Guid FirmwareRevisionId = GattUuid.FromShort(0x2A26);

        /// <summary>
        /// Decodes the characteristic's UTF-8 text, e.g. "1.4.2.165", without trailing NULs or
        /// spaces.
        /// </summary>
        public static string GetFirmwareRevisionString(byte[] value)
        {
            return Encoding.UTF8.GetString(value).TrimEnd('\0', ' ');
        }
    }
}
