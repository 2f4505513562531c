/*
 * Decides whether a scanned Bluetooth device carries classroom data. The device needs manufacturer
 * data with a scan record of at least 20 bytes. Taken from its offset, that record must then
 * deserialize to a data set type other than 0.
 */
using Zalrevel.PCL.Bluetooth.BLE;
using QCPR.AdvertisedData.Scoring.DataCollection;
using QCPRClassroom.Helpers;

namespace QCPRClassroom.Resolvers
{
    public static class ClassroomFirmware
    {
        public static bool DeviceSupportsClassroom(IDevice device)
        {
            // The null-conditional chain makes a missing device, manufacturer data or record
            // return false without throwing.
            if (device?.ManufacturerData?.ScanRecord == null)
            {
                return false;
            }

            if (device.ManufacturerData.ScanRecord.Length < 20)
            {
                return false;
            }

            var bytes = device.ManufacturerData.ScanRecordOffset == 0
                ? device.ManufacturerData.ScanRecord
                : device.ManufacturerData.ScanRecord.CopyArray(device.ManufacturerData.ScanRecordOffset);
            return DataSetBase.DeserializeDataSetType(bytes) != 0;
        }
    }
}
