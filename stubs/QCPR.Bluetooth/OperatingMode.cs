// Stand-in for QCPR.Bluetooth: operating modes of a QCPR device, as in its advertisement.

namespace QCPR.Bluetooth
{
    public enum OperatingMode : byte
    {
        /// <summary>
        /// Waiting for firmware; a DFU can start without connecting first.
        /// </summary>
        Bootloader = 2
    }
}
