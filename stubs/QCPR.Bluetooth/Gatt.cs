// Stand-in for QCPR.Bluetooth: finding a characteristic among a connected device's services.
using System;
using System.Linq;
using Zalrevel.PCL.Bluetooth.BLE;

namespace QCPR.Bluetooth
{
    internal static class Gatt
    {
        /// <summary>
        /// The characteristic of the given service; throws when the device (not connected, or of
        /// another kind) lacks it.
        /// </summary>
        public static ICharacteristic Find(IDevice device, Guid serviceId, Guid characteristicId)
        {
            var characteristic = device.Services?
                .FirstOrDefault(s => s.ID == serviceId)?
                .Characteristics.FirstOrDefault(c => c.ID == characteristicId);
            return characteristic ?? throw new InvalidOperationException($"Device {device.ID} offers no characteristic {characteristicId} in service {serviceId}");
        }
    }
}
