// Stand-in for Zalrevel.PCL.Bluetooth: a GATT characteristic of a connected device.
using System;
using System.Threading.Tasks;

namespace Zalrevel.PCL.Bluetooth.BLE
{
    /// <summary>
    /// A GATT characteristic that can be read into Value and written.
    /// </summary>
    public interface ICharacteristic
    {
        Guid ID { get; }

        /// <summary>
        /// The value of the last completed read.
        /// </summary>
        byte[] Value { get; }

        /// <summary>
        /// Reads the value from the device into Value.
        /// </summary>
        Task ReadAsync();

        /// <summary>
        /// Writes the value to the device; completes when the device has acknowledged it.
        /// </summary>
        Task WriteAsync(byte[] value);
    }
}
