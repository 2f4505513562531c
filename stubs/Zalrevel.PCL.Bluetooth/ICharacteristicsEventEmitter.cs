// Stand-in for Zalrevel.PCL.Bluetooth: marker interface that devices implement (the app only names it).

namespace Zalrevel.PCL.Bluetooth.BLE
{
    /// <summary>
    /// Implemented by devices that raise characteristic events; no member of it is called.
    /// </summary>
    public interface ICharacteristicsEventEmitter
    {
    }
}
