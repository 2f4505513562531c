// Stand-in for Zalrevel.PCL.Bluetooth: the BLE adapter interface the app scans and connects through.
using System;
using System.Threading.Tasks;

namespace Zalrevel.PCL.Bluetooth.BLE
{
    /// <summary>
    /// The phone's BLE radio. Implemented by the platform (here the phone host's simulated radio).
    /// </summary>
    public interface IAdapter : IDisposable
    {
        /// <summary>
        /// Raised once for every advertisement received while scanning, repeated advertisements of a
        /// known device included.
        /// </summary>
        event EventHandler<DeviceDiscoveredEventArgs> DeviceDiscovered;

        /// <summary>
        /// Raised when a connected device drops its connection or is disconnected.
        /// </summary>
        event EventHandler<DeviceConnectionEventArgs> DeviceDisconnected;

        /// <summary>
        /// Raised when the radio is switched on or off.
        /// </summary>
        event EventHandler<AdapterState> StateChanged;

        AdapterState State { get; }

        /// <summary>
        /// Starts scanning; may be called again after StopScanningForDevices.
        /// </summary>
        /// <param name="lowLatency">Asks for the radio's fastest scan mode. Every advertisement is
        /// reported either way.</param>
        Task StartScanningForDevices(bool lowLatency = true);

        void StopScanningForDevices();

        /// <summary>
        /// Connects to the device and discovers its services, so that IDevice.Services is filled
        /// when the task completes. Fails when the device cannot be reached.
        /// </summary>
        Task ConnectToDeviceAsync(IDevice device);
    }
}
