// Stand-in for Zalrevel.PCL.Bluetooth: a GATT service of a connected device.
using System;
using System.Collections.Generic;

namespace Zalrevel.PCL.Bluetooth.BLE
{
    /// <summary>
    /// A GATT service and its characteristics.
    /// </summary>
    public interface IService
    {
        Guid ID { get; }

        IList<ICharacteristic> Characteristics { get; }
    }
}
