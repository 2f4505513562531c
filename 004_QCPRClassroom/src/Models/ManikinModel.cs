/*
 * Wraps a discovered Bluetooth device for binding, keeping its name, number, last-seen time and a
 * smoothed signal strength. Each reading passed to UpdateRssi feeds the RssiCalculator, refreshes
 * LastSeen and raises change notifications, so Rssi and RssiString follow the calculator's median.
 */
using System;
using Zalrevel.PCL.Bluetooth.BLE;
using Prism.Mvvm;

namespace QCPRClassroom.Models
{
    public class ManikinModel : BindableBase
    {
        protected const int ExpireAfterMilliSeconds = 4000;
        public IDevice Device { get; set; }
        public Guid Id { get; }
        public string Name { get; protected set; }
        public string Number { get; private set; }
        public bool IsNearestManikin { get; set; }
        public DateTime LastSeen { get; set; }

        public int Rssi => RssiCalculator.CalculatedRssi;
        public string RssiString => RssiCalculator.CalculatedRssi.ToString();

        /// <summary>
        /// Keeps the last 50 readings, and Rssi reads int.MinValue until the window holds enough
        /// values.
        /// </summary>
        public readonly RssiCalculator RssiCalculator = new RssiCalculator(50);

        public ManikinModel(IDevice device)
        {
            Id = device.ID;
            Device = device;
            LastSeen = DateTime.UtcNow;
            Name = device.DisplayName;
            Number = device.ManufacturerData.DeviceName;

            // Running the first reading through UpdateRssi also fills NameAndFirmware from the
            // start.
            UpdateRssi(device.Rssi);
        }

        public void UpdateRssi(int rssi)
        {
            LastSeen = DateTime.UtcNow;
            RssiCalculator.AddRssi(rssi);
            RaisePropertyChanged("RssiString");
            RaisePropertyChanged("Rssi");
            RaisePropertyChanged("IsNearestManikin");

            var rssiValue = Device.Rssi;

            // Bands a raw reading into 0 to 5 bars, and 0 maps to 0. For example, -70 is not above
            // -68 but is above -74, giving 3.
            int CalculateRssi(int value)
            {
                if (value == 0) return 0;
                if (value > -60) return 5;
                if (value > -68) return 4;
                if (value > -74) return 3;
                if (value > -82) return 2;
                return value > -96 ? 1 : 0;
            }

            var strength = CalculateRssi(rssiValue);
            NameAndFirmware = $"{Device.DisplayName} Single strength {strength} out of 5 ";
        }

        private string _nameAndFirmware;
        public string NameAndFirmware
        {
            get => _nameAndFirmware;
            set => SetProperty(ref _nameAndFirmware, value);
        }

        /// <summary>
        /// Writes the new name into the device's manufacturer data, rereads Name from DisplayName
        /// and stores the raw name as Number.
        /// </summary>
        internal void UpdateDeviceName(string newName)
        {
            Device.ManufacturerData.DeviceName = newName;
            Name = Device.DisplayName;
            Number = newName;
        }
    }
}
