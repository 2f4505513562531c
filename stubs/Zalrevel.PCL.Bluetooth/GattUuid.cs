// Stand-in for Zalrevel.PCL.Bluetooth: Bluetooth SIG 16-bit UUIDs as full GATT ids.
using System;

namespace Zalrevel.PCL.Bluetooth.BLE
{
    public static class GattUuid
    {
        /// <summary>
        /// Places a 16-bit id in the Bluetooth base UUID, e.g. 0x180A gives
        /// 0000180a-0000-1000-8000-00805f9b34fb.
        /// </summary>
        public static Guid FromShort(ushort id)
        {
            return new Guid($"0000{id:x4}-0000-1000-8000-00805f9b34fb");
        }
    }
}
