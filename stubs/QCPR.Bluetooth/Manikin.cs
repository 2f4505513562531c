// Stand-in for QCPR.Bluetooth: a manikin to act on over a connected device.
using Zalrevel.PCL.Bluetooth.BLE;

namespace QCPR.Bluetooth
{
    public class Manikin
    {
        public Manikin(IDevice device)
        {
            Device = device;
        }

        public IDevice Device { get; }
    }
}
