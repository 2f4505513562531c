// Stand-in for Zalrevel.PCL.Bluetooth: connection state of a device (named in device signatures only).

namespace Zalrevel.PCL.Bluetooth.BLE
{
    /// <summary>
    /// Connection state of a device; the app reads no value of it.
    /// </summary>
    public enum DeviceState
    {
    }
}
