// Stand-in for Zalrevel.PCL.Bluetooth: state of the BLE radio.

namespace Zalrevel.PCL.Bluetooth.BLE
{
    /// <summary>
    /// Whether the radio can scan. Unknown is the default, so a first report of PoweredOn counts as a
    /// change.
    /// </summary>
    public enum AdapterState
    {
        Unknown = 0,
        PoweredOn = 1
    }
}
