// Stand-in for QCPR.Bluetooth: the platform's firmware packages and DFU sessions.
using System;
using Zalrevel.PCL.BLE.DFU;
using Zalrevel.PCL.Bluetooth.BLE;

namespace QCPR.Bluetooth
{
    /// <summary>
    /// Implemented by the platform head (here the phone host), fetched through DependencyService.
    /// </summary>
    public interface IDfuProvider
    {
        /// <summary>
        /// The version of the bundled firmware package.
        /// </summary>
        Version LatestFirmwareVersion();

        /// <summary>
        /// Whether the device, now on oldFirmwareVersion (null when unread), should get the bundled
        /// firmware.
        /// </summary>
        bool AllowUpgradeOfDevice(IDevice device, Version oldFirmwareVersion);

        /// <summary>
        /// The firmware version the device advertises, or null when this advertisement carries none.
        /// </summary>
        Version GetCurrentFirmwareVersion(IDevice device);

        /// <summary>
        /// A transfer of the bundled firmware to the device.
        /// </summary>
        INordicDfu GetNordicDfu(IDevice device);

        /// <summary>
        /// A transfer of the older bundled firmware, for a downgrade.
        /// </summary>
        INordicDfu GetOldNordicDfu(IDevice device);
    }
}
