// Stand-in for Zalrevel.PCL.Bluetooth: kinds of devices and operating modes found in advertisements.

namespace Zalrevel.PCL.Bluetooth.BLE
{
    public static class BleConstants
    {
        /// <summary>
        /// Device type byte of the advertisement (see ManufacturerData).
        /// </summary>
        public enum DeviceType : byte
        {
            Zalrevel = 0,
            QcprAdult = 1,
            QcprInfant = 2,
            QcprFeedback = 3
        }

        /// <summary>
        /// Operating mode byte of the advertisement.
        /// </summary>
        public enum QcprOperatingMode : byte
        {
            Operational = 1
        }
    }
}
