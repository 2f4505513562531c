// Stand-in for Zalrevel.PCL.BLE.DFU: how a firmware transfer is started.

namespace Zalrevel.PCL.BLE.DFU
{
    public enum DfuOperationMode
    {
        /// <summary>
        /// Puts the device into its bootloader and sends the firmware.
        /// </summary>
        StartDevice
    }
}
