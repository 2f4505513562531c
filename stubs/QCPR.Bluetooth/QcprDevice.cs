// Stand-in for QCPR.Bluetooth: a GATT connection to a QCPR manikin.
using System;
using System.Threading.Tasks;
using Zalrevel.PCL.BLE.DFU;
using Zalrevel.PCL.Bluetooth.BLE;

namespace QCPR.Bluetooth
{
    /// <summary>
    /// Connects to a manikin through its adapter and reads its Device Information service.
    /// </summary>
    public class QcprDevice
    {
        public QcprDevice(IDevice device)
        {
            Device = device;
        }

        public IDevice Device { get; }

        /// <summary>
        /// Connects and accepts the device when it advertises the maker's company id and offers the
        /// Device Information service (the maker's own handshake is not known here).
        /// </summary>
        public async Task ConnectAndAuthenticateAsync()
        {
            if (Device.ManufacturerData?.IsQcprCompatibleDevice() != true)
            {
                throw new InvalidOperationException($"Device {Device.ID} is not a QCPR device");
            }

            await Device.Adapter.ConnectToDeviceAsync(Device);
            Gatt.Find(Device, DeviceInformationService.ServiceId, DeviceInformationService.FirmwareRevisionId);
        }

        /// <summary>
        /// Reads the Firmware Revision String; its text is in the result's Characteristic.Value.
        /// </summary>
        public async Task<CharacteristicReadEventArgs> ReadFirmwareAsync()
        {
            var characteristic = Gatt.Find(Device, DeviceInformationService.ServiceId, DeviceInformationService.FirmwareRevisionId);
            await characteristic.ReadAsync();
            return new CharacteristicReadEventArgs(characteristic);
        }

        public void Disconnect()
        {
            Device.Disconnect();
        }
    }
}
