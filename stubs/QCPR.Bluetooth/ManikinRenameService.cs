// Stand-in for QCPR.Bluetooth: renaming a manikin over GATT.
using System;
using System.Text;
using System.Threading.Tasks;
using Zalrevel.PCL.Bluetooth.BLE;

namespace QCPR.Bluetooth
{
    /// <summary>
    /// Writes a new name to the Device Name characteristic (0x2A00) of the Generic Access service
    /// (0x1800) of a connected manikin, which then advertises that name.
    /// </summary>
    public class ManikinRenameService
    {
        public static readonly Guid GenericAccessServiceId = GattUuid.FromShort(0x1800);
        public static readonly Guid DeviceNameId = GattUuid.FromShort(0x2A00);

        /// <summary>
        /// Completes when the manikin has acknowledged the write; faults when it cannot be written.
        /// </summary>
        public async Task RenameManikinAsync(Manikin manikin, string newName)
        {
            var characteristic = Gatt.Find(manikin.Device, GenericAccessServiceId, DeviceNameId);
            await characteristic.WriteAsync(Encoding.UTF8.GetBytes(newName));
        }
    }
}
