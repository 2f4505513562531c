// Stand-in for Zalrevel.PCL.Bluetooth: a change of a device's connection.
using System;

namespace Zalrevel.PCL.Bluetooth.BLE
{
    public class DeviceConnectionEventArgs : EventArgs
    {
        public DeviceConnectionEventArgs(IDevice device)
        {
            Device = device;
        }

        public IDevice Device { get; }
    }
}
