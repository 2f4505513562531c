// Stand-in for Zalrevel.PCL.Bluetooth: one received advertisement.
using System;

namespace Zalrevel.PCL.Bluetooth.BLE
{
    public class DeviceDiscoveredEventArgs : EventArgs
    {
        public DeviceDiscoveredEventArgs(IDevice device)
        {
            Device = device;
        }

        /// <summary>
        /// The advertising device, with the data of this advertisement.
        /// </summary>
        public IDevice Device { get; }
    }
}
