// Stand-in for Zalrevel.PCL.Bluetooth: the outcome of a characteristic read.
using System;

namespace Zalrevel.PCL.Bluetooth.BLE
{
    public class CharacteristicReadEventArgs : EventArgs
    {
        public CharacteristicReadEventArgs(ICharacteristic characteristic)
        {
            Characteristic = characteristic;
        }

        /// <summary>
        /// The characteristic read, its Value holding what was read.
        /// </summary>
        public ICharacteristic Characteristic { get; }
    }
}
