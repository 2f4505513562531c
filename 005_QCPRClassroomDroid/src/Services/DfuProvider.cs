/*
 * Decides whether a scanned QCPR device should get a firmware update and supplies Nordic DFU
 * objects for the bundled firmware images. Two firmware packages are loaded at construction: a
 * current image used by GetNordicDfu and LatestFirmwareVersion, and an older one used by
 * GetOldNordicDfu. AllowUpgradeOfDevice compares a device's reported version, such as one from
 * GetCurrentFirmwareVersion, against the current image and a cutoff at or below which DFU is not
 * supported.
 */
using System;
using Zalrevel.Droid.Common.DFU;
using Zalrevel.PCL.BLE.DFU;
using Zalrevel.PCL.Bluetooth.BLE;
using QCPR.AdvertisedData.Scoring.DataCollection;
using QCPR.Bluetooth;
using QCPR.DFU.Firmware;
using QCPR.Droid.Common.DFU;
using QCPRClassroom.Droid.Services;
using QCPRClassroom.Helpers;
using QCPRClassroom.Resolvers;

namespace QCPRClassroom.Droid.Services
{
    public class DfuProvider : IDfuProvider
    {
        private readonly DroidQcprFirmware _droidQcprFirmware;
        private readonly DroidQcprFirmware _oldDroidQcprFirmware;

        private static readonly string _dfuZipFilePath = "Resource/Raw/fw_little_anne_main_1_4_2_165.zip";
        private static readonly string _oldDfuZipFilePath = "Resource/Raw/fw_little_anne_main_1_2_8_0.zip";
        private static ushort PacketReceiptNotificationParameter = 8;
        
        private readonly Version _lastNotUpdatableVersion = new Version("1.0.50");

        public DfuProvider()
        {
            _droidQcprFirmware = new DroidQcprFirmware(Resource.Raw.fw_little_anne_main_1_4_2_165, _dfuZipFilePath);
            _oldDroidQcprFirmware = new DroidQcprFirmware(Resource.Raw.fw_little_anne_main_1_2_8_0, _oldDfuZipFilePath);
        }

        public bool AllowUpgradeOfDevice(IDevice device, Version oldFirmwareVersion)
        {
            // Devices already on the bundled current version need nothing.
            if (oldFirmwareVersion == _droidQcprFirmware.Version)
            {
                return false;
            }

            // A device without manufacturer data fails this check, so the next line can
            // dereference ManufacturerData, which is then not null.
            if (!(device.ManufacturerData?.HasQcprSensor ?? false))
            {
                return false;
            }

            if (device.ManufacturerData.DeviceType != BleConstants.DeviceType.QcprFeedback)
            {
                return false;
            }

            // We are sure this is a dfu enabled device. It needs to be updated.
            if (oldFirmwareVersion == null)
            {
                return true;
            }

            // No upgrade for what does not support dfu.
            if (oldFirmwareVersion <= _lastNotUpdatableVersion)
            {
                return false;
            }

            // Past the cutoff, a device that does not support classroom mode is upgraded whatever
            // its version, while a classroom device is upgraded only when the bundled version is
            // newer.
            return !ClassroomFirmware.DeviceSupportsClassroom(device) || _droidQcprFirmware.Version > oldFirmwareVersion;
        }

        public Version GetCurrentFirmwareVersion(IDevice device)
        {
            // Devices without classroom support report a fixed 1.0.51, one step above the 1.0.50
            // cutoff, so AllowUpgradeOfDevice lets them through. Classroom devices have the
            // version decoded from the scan record, passed through Parser.CopyArray with the
            // offset when that offset is not zero.
            return !ClassroomFirmware.DeviceSupportsClassroom(device) 
                ? new Version("1.0.51") 
                : DeviceInfoDataSet.DeserializeFirmwareVersion(
                device.ManufacturerData.ScanRecordOffset == 0 ? device.ManufacturerData.ScanRecord : Parser.CopyArray(device.ManufacturerData.ScanRecord, device.ManufacturerData.ScanRecordOffset));
        }

        public INordicDfu GetNordicDfu(IDevice device)
        {
            // Each call builds a new NordicDfu for the given device over the current firmware zip.
            return new NordicDfu(_droidQcprFirmware.ZipFile, device);
        }

        public INordicDfu GetOldNordicDfu(IDevice device)
        {
            return new NordicDfu(_oldDroidQcprFirmware.ZipFile, device);
        }
        public Version LatestFirmwareVersion()
        {
            return _droidQcprFirmware.Version;
        }
    }
}
