/*
 * Turns a Bluetooth LE discovery event into an ISensor. The constructor reads the event once,
 * taking the device id, the advertised name, a manikin type mapped from the device type, and the
 * manufacturer scan record. Nothing keeps the sensor tied to the event afterwards, and all four
 * properties stay settable.
 */
using QCPR.AdvertisedData.Scoring.DataCollection;
using System;

using Zalrevel.PCL.Bluetooth.BLE;
using QCPRClassroom.Helpers;

namespace QCPRClassroom.ViewModels.MainPage
{
    public class ClassroomSensor : ISensor
    {
        public ClassroomSensor(DeviceDiscoveredEventArgs deviceEvent)
        {
            BluetoothUid = deviceEvent.Device.ID;
            ManikinType = GetManikinType(deviceEvent.Device.ManufacturerData.DeviceType);
            // With an offset of 0 the scan record array itself is stored, so the sensor and the
            // event share one array. With any other offset, the record and its offset are passed
            // to Parser.CopyArray instead.
            ManufacturerData = deviceEvent.Device.ManufacturerData.ScanRecordOffset == 0
                ? deviceEvent.Device.ManufacturerData.ScanRecord
                : Parser.CopyArray(deviceEvent.Device.ManufacturerData.ScanRecord, deviceEvent.Device.ManufacturerData.ScanRecordOffset);
            ManikinName = deviceEvent.Device.ManufacturerData.DeviceName;
        }

        public Guid BluetoothUid { get; set; }
        public string ManikinName { get; set; }
        public byte[] ManufacturerData { get; set; }
        public ManikinType ManikinType { get; set; }
        /// <summary>
        /// Adult and infant QCPR types map to their manikin types, and every other device type
        /// falls back to AdultManikin.
        /// </summary>
        private ManikinType GetManikinType(Zalrevel.PCL.Bluetooth.BLE.BleConstants.DeviceType deviceType)
        {
            switch (deviceType)
            {
                case BleConstants.DeviceType.QcprAdult:
                    {
                        return ManikinType.AdultManikin;
                    }
                case BleConstants.DeviceType.QcprInfant:
                    {
                        return ManikinType.InfantManikin;
                    }
                default:
                    {
                        return ManikinType.AdultManikin;
                    }
            }
        }
    }
}
