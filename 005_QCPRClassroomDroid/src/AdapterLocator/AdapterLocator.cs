/*
 * Hands the cross-platform adapter locator interface the platform BLE adapter held in the static
 * Adapter.Current.
 */
using Zalrevel.PCL.Bluetooth.BLE;
using QCPR.Bluetooth.Interfaces;
using QCPR.Droid.Bluetooth.LE;
using QCPR.PCL.Bluetooth;
using QCPRClassroom.Interfaces;

namespace QCPRClassroom.Droid.AdapterLocator
{
    public class AdapterLocator : IAdapterLocator
    {
        public IAdapter Current() => Adapter.Current;
    }
}
