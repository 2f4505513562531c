// Stand-in for Zalrevel.PCL.Bluetooth: one BLE device as seen by the adapter.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Zalrevel.PCL.Bluetooth.BLE
{
    /// <summary>
    /// A discovered BLE device, carrying the data of its latest advertisement.
    /// </summary>
    public interface IDevice
    {
        Guid ID { get; }

        /// <summary>
        /// The adapter the device was found on.
        /// </summary>
        IAdapter Adapter { get; }

        /// <summary>
        /// The fields of the latest advertisement.
        /// </summary>
        ManufacturerData ManufacturerData { get; }

        /// <summary>
        /// Signal strength of the latest advertisement in dBm.
        /// </summary>
        int Rssi { get; }

        /// <summary>
        /// The name to show; follows ManufacturerData.DeviceName, also after that is reassigned.
        /// </summary>
        string DisplayName { get; }

        string Address { get; }

        /// <summary>
        /// The GATT services, filled once IAdapter.ConnectToDeviceAsync has completed.
        /// </summary>
        IList<IService> Services { get; }

        /// <summary>
        /// Closes the GATT connection; the adapter then raises DeviceDisconnected.
        /// </summary>
        void Disconnect();

        /// <summary>
        /// Finds the same device again on a fresh adapter of its own, which the caller disposes when
        /// done. Returns null when the device is not found.
        /// </summary>
        Task<IDevice> GetDeviceOnNewAdapterAsync();
    }
}
