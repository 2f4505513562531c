/*
 * An IDevice and ICharacteristicsEventEmitter whose members do nothing. Void methods return at
 * once, async methods return completed tasks holding null, events are never raised, and
 * getter-only properties keep their defaults. A static helper fills a firmware-update list with
 * four fixed FirmwareUpdateManikinViewModel entries.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Zalrevel.PCL.Bluetooth.BLE;
using QCPRClassroom.Models;
using QCPRClassroom.ViewModels;

namespace QCPRClassroom.Utils
{
    public class DesignMockDevice : IDevice, ICharacteristicsEventEmitter
    {
        #region Implementation of IDevice

        public Guid ID { get; set; }
        /// <summary>
        /// These getter-only properties have no initializer, so Adapter, Address, NativeDevice,
        /// State and Services keep their default values for the object's lifetime.
        /// </summary>
        public IAdapter Adapter { get; }
        public string Name { get; set; }
        public string CustomName { get; set; }
        public string RescuerName { get; set; }
        public ManufacturerData ManufacturerData { get; set; }
        public IList<ICharacteristic> Characteristics { get; set; }
        public bool IsConnectable { get; set; }
        public string Address { get; }
        public int Rssi { get; set; }
        public object NativeDevice { get; }
        public DeviceState State { get; }
        public IList<IService> Services { get; }
        public string DisplayName { get; set; }
        public event EventHandler ServicesDiscovered;
        public event EventHandler<CharacteristicReadEventArgs> CharacteristicChanged;
        public event EventHandler<CharacteristicReadEventArgs> CharacteristicReadCompleted;
        public event EventHandler<WriteEventArgs> CharacteristicWriteCompleted;
        public event EventHandler<WriteEventArgs> DescriptorWriteCompleted;

        public void CloseGatt()
        {
        }

        public void Disconnect()
        {
        }

        public void DiscoverServices()
        {
        }

        public Task<IDevice> GetDeviceOnNewAdapterAsync()
        {
            // Returns a completed task with a null device, so awaiting callers get null rather
            // than a new device.
            return Task.FromResult<IDevice>(null);
        }

        public void ReadRemoteRssi()
        {
        }

        /// <summary>
        /// All four entries share one device whose ManufacturerData is built here, and they differ
        /// by name, Version and integer argument. The first entry also has DfuProgress 0.7 with
        /// DfuInprogress set, and the third has BatteryLevel 5. The list is appended to, not
        /// cleared.
        /// </summary>
        public static void FillListViewWithBogusData(ObservableCollection<FirmwareUpdateManikinViewModel> list)
        {
            var device = new DesignMockDevice()
            {
                ManufacturerData = new ManufacturerData()
                {
                    DeviceType = BleConstants.DeviceType.Zalrevel,
                    ManufacturerId = 458,
                    OperatingMode = (byte)BleConstants.QcprOperatingMode.Operational,
                    DeviceName = "Little Anne DesignMode"
                }
            };
            list.Add(new FirmwareUpdateManikinViewModel("Little Anne 5", new Version(1, 4, 2, 130), -55, device) {DfuProgress = 0.7, DfuInprogress = true});
            list.Add(new FirmwareUpdateManikinViewModel("Little Anne 8", new Version(2, 4, 3, 10), -60, device));
            list.Add(new FirmwareUpdateManikinViewModel("Little Anne 31", new Version(1, 4, 2, 125), -70, device) { BatteryLevel = 5 });
            list.Add(new FirmwareUpdateManikinViewModel("Little Anne 1", new Version(1, 0, 2, 0), -75, device));
        }
        #endregion
        
        public Task<string> GetFirmwareRevisionStringAsync()
        {
            return Task.FromResult<string>(null);
        }

        public Task<string> GetSerialNumberAsync()
        {
            return Task.FromResult<string>(null);
        }

        /// <summary>
        /// isBootloaderMode is always false, and isResusciMainCpuStateInvalid is a null Task that
        /// cannot be awaited.
        /// </summary>
        public bool isBootloaderMode { get; }
        public Task<bool> isResusciMainCpuStateInvalid { get; }
    }
}
