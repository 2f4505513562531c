/*
 * Scans for nearby Bluetooth manikins and picks the closest. Each adapter discovery event is
 * filtered and recorded per device ID with its latest RSSI. Once four seconds have passed since
 * the start or last reset, the stored devices are checked: exactly one close manikin raises
 * ManikinDiscovered, while several equally close raise MultipleManikinsCloseBy and restart the
 * collection. A NAME_CHANGED message from Renamer drops that manikin, and Dispose unsubscribes
 * from both sources.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Zalrevel.PCL.Bluetooth.BLE;
using Zalrevel.PCL.Common.Helpers;
using QCPRClassroom.Interfaces;
using QCPRClassroom.Models;
using Xamarin.Forms;

namespace QCPRClassroom.Utils
{
    public class Discoverer : IDisposable
    {
        // The min duration for scans in seconds
        private readonly TimeSpan _minimalScanDuration = TimeSpan.FromSeconds(4);
        
        
        /// <summary>
        /// ManikinDiscovered can fire on every later discovery event while the same single manikin
        /// stays close, because that case does not reset.
        /// </summary>
        public event EventHandler<ManikinModel> ManikinDiscovered;
        public event EventHandler<List<ManikinModel>> MultipleManikinsCloseBy;

        private readonly IAdapter _adapter;
        private bool _isDiscovering;


        private ConcurrentDictionary<Guid, ManikinModel> _discoveredDevices;
        private DateTimeOffset? _startedAt;
        private bool _disposedValue;

        public Discoverer()
        {
            _discoveredDevices = new ConcurrentDictionary<Guid, ManikinModel>();
            _adapter = DependencyService.Get<IAdapterLocator>().Current();
            
            MessagingCenter.Subscribe<Renamer, Guid>(this, "NAME_CHANGED", (sender, manikinId) =>
            {
                // With the entry removed, the device's next advertisement creates a new
                // ManikinModel carrying the new name.
                _discoveredDevices.TryRemove(manikinId, out var deviceVm);
            });
        }

        private void _adapter_DeviceDiscoveredAsync(object sender, DeviceDiscoveredEventArgs e)
        {
            // Events that arrive after StopScanning or Dispose are ignored here.
            if (!_isDiscovering) return;
            var device = e.Device;
            if (!IsRelevantDevice(device)) return;
            
            StoreRssi(device);
            if (HasScannedLongEnough)
            {
                HandleAnyCloseManikins();
            }
        }

        private bool IsRelevantDevice(IDevice device)
        {
            // Only devices that have manufacturer data, are QCPR compatible, are not IsLittleBaby
            // and are operational are accepted.
            if (device.ManufacturerData == null) return false;
            if (!device.ManufacturerData.IsQcprCompatibleDevice()) return false;
            if (device.ManufacturerData.IsLittleBaby) return false;
            if (!device.ManufacturerData.IsOperational) return false;

            return true;
        }

        private void StoreRssi(IDevice device)
        {
            if (_discoveredDevices.TryGetValue(device.ID, out var vm))
            {
                // When the advertised name differs from vm.Number, the model takes the new IDevice
                // and name. The RSSI update happens either way.
                if (vm.Number != device.ManufacturerData.DeviceName)
                {
                    vm.Device = device;
                    vm.UpdateDeviceName(device.ManufacturerData.DeviceName);
                }
                vm.UpdateRssi(device.Rssi);
                
                LogCalculatedRssi(device, vm);
            }
            else
            {
                vm = new ManikinModel(device);
                Log.Debug($"Discovered new device: {vm.Name}, Rssi: {vm.Rssi}");
                _discoveredDevices.TryAdd(device.ID, vm);
            }
        }

        private void HandleAnyCloseManikins()
        {
            var closeManikins = GetStabileAndCloseManikins();
           
            var numberOfCloseManikins = closeManikins.Count();
            if (numberOfCloseManikins == 1)
            {
                var manikin = closeManikins.First();
                ManikinDiscovered?.Invoke(this, manikin);
            }
            else if (numberOfCloseManikins > 1)
            {
                LogMultipleManikinsInfo();
                MultipleManikinsCloseBy?.Invoke(this, closeManikins);
                // Clearing every device and restarting the four-second wait means the next
                // decision needs a new round of readings.
                Reset();
            }
        }


        public List<ManikinModel> GetStabileAndCloseManikins()
        {
            // Only manikins whose RssiCalculator reports a reliable RSSI stronger than -80 are
            // candidates, sorted strongest first.
            var threshold = -80;
            var orderedManikins = _discoveredDevices.Values
                .Where(m => m.RssiCalculator.HasReliableRssiStrongerThan(threshold))
                .OrderByDescending(m => m.Rssi);

            if (!orderedManikins.Any())
            {
                return new List<ManikinModel>();
            }
            
            // The manikins that are close and equally close
            var strongestRssi = orderedManikins.First().Rssi;
            // Keeps manikins strictly within 3 of the strongest. With -60, -62 and -63 the cutoff
            // is -63, so -60 and -62 stay and -63 is dropped, giving two close manikins.
            var distinctionMargin = 3;
            
            return orderedManikins
                .Where(m => m.Rssi > strongestRssi-distinctionMargin)
                .ToList();
        }

        /// <summary>
        /// When _startedAt is null, the lifted addition and comparison give false, so a stopped
        /// discoverer never counts as having scanned long enough.
        /// </summary>
        private bool HasScannedLongEnough => _startedAt + _minimalScanDuration < (DateTimeOffset?) DateTime.UtcNow;

        public void StartScanning()
        {
            if (_isDiscovering) return;
           
            // Removing the handler before adding it keeps it attached exactly once, even if it was
            // left attached.
            _adapter.DeviceDiscovered -= _adapter_DeviceDiscoveredAsync;
            _adapter.DeviceDiscovered += _adapter_DeviceDiscoveredAsync;

            _isDiscovering = true;
            // The start time and device set are refreshed before StartScanningForDevices, so the
            // first events are measured from this start.
            Reset();
            _adapter.StartScanningForDevices();
        }
        

        public void StopScanning()
        {
            if (!_isDiscovering) return;
            
            _adapter.DeviceDiscovered -= _adapter_DeviceDiscoveredAsync;
            _isDiscovering = false;
            _adapter.StopScanningForDevices();
            _startedAt = null;
        }

        private void Reset()
        {
            _startedAt = DateTimeOffset.UtcNow;
            _discoveredDevices.Clear();
        }

        private static void LogCalculatedRssi(IDevice device, ManikinModel vm)
        {
        }

        private void LogMultipleManikinsInfo()
        {
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                MessagingCenter.Unsubscribe<Renamer, Guid>(this, "NAME_CHANGED");

                _isDiscovering = false;
                // The dictionary is dropped and _isDiscovering cleared, so late events return at
                // the first check in the handler.
                _discoveredDevices = null;
                _adapter.DeviceDiscovered -= _adapter_DeviceDiscoveredAsync;
                
                _disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
    }
}
