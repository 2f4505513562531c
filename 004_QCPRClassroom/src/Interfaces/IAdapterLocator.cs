/*
 * Supplies the current Bluetooth LE adapter on request.
 */
using Zalrevel.PCL.Bluetooth.BLE;

namespace QCPRClassroom.Interfaces
{
    public interface IAdapterLocator
    {
        IAdapter Current();
    }
}
