/*
 * Keeps a live, ordered list of nearby compatible manikins for firmware updating, built from
 * Bluetooth scan results. StartScanning subscribes to adapter discoveries and starts a one-second
 * prune timer. Each advertisement either updates a known manikin's signal, firmware version and
 * battery, or adds a new manikin if its signal is strong enough and it carries a QCPR sensor. The
 * dictionary gives lookup by device id, while VisibleManikins is the bound, ordered view; both
 * change together under one lock, and order is kept by moving a manikin upward with
 * IsHigherInList.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using Zalrevel.PCL.Bluetooth.BLE;
using QCPR.AdvertisedData.Scoring.DataCollection;
using QCPR.Bluetooth;
using QCPRClassroom.Helpers;
using QCPRClassroom.Interfaces;
using QCPRClassroom.ViewModels;
using Xamarin.Forms;

namespace QCPRClassroom.Utils
{
    public class FirmwareDiscoverer : IDisposable
    {
        /// <summary>
        /// Signal threshold in dBm. A new device at or below this value is ignored, though known
        /// devices keep updating at any strength.
        /// </summary>
        private static int      MINIMUM_RSSI = -76;
        private        IAdapter _adapter;
        /// <summary>
        /// Guards the dictionary and VisibleManikins together, so the timer thread and the
        /// discovery callbacks keep them in step.
        /// </summary>
        private readonly object _manikinListLockObject = new object();
        private ConcurrentDictionary<Guid, FirmwareUpdateManikinViewModel> _discoveredDevices;
        private IDfuProvider _nordicDfuProvider;
        private Timer        _pruneTimer;
        private bool         _disposedValue;

        public ObservableCollection<FirmwareUpdateManikinViewModel> VisibleManikins { get; }

        public FirmwareDiscoverer()
        {
            _discoveredDevices = new ConcurrentDictionary<Guid, FirmwareUpdateManikinViewModel>();
            VisibleManikins    = new ObservableCollection<FirmwareUpdateManikinViewModel>();
            _adapter           = DependencyService.Get<IAdapterLocator>().Current();
            _nordicDfuProvider = DependencyService.Get<IDfuProvider>();
            _pruneTimer        = new Timer();

            // With no synchronizing object, Elapsed is raised on a thread-pool thread, so
            // PruneDevices changes VisibleManikins from there.
            _pruneTimer.Interval =  1000;
            _pruneTimer.Elapsed  += PruneDevices;
        }

        private void PruneDevices(object sender, ElapsedEventArgs e)
        {
            lock (_manikinListLockObject)
            {
                // ToList takes a snapshot of the expired entries, so removing them does not alter
                // the sequence being enumerated.
                foreach (var device in _discoveredDevices.Values.Where(d => d.HasExpired).ToList())
                {
                    if (_discoveredDevices.TryRemove(device.Id, out var v))
                    {
                        VisibleManikins.Remove(v);
                    }
                }

                // Discovery updates change Rssi without reordering, so this pass restores the
                // order once per timer tick.
                for (int i = 0; i < VisibleManikins.Count; i++)
                {
                    ReSortManikins(VisibleManikins[i]);
                }
            }
        }

        private void _adapter_DeviceDiscovered(object sender, DeviceDiscoveredEventArgs e)
        {
            var device = e.Device;

            if (!IsRelevantDevice(device))
            {
                return;
            }

            // Queried for every relevant advertisement. A null version leaves the stored version
            // and battery level untouched.
            var firmwareVersion = _nordicDfuProvider.GetCurrentFirmwareVersion(device);

            if (_discoveredDevices.TryGetValue(device.ID, out var manikin))
            {
                manikin.UpdateRssi(device.Rssi);

                if (firmwareVersion != null)
                {
                    manikin.FirmwareVersion = firmwareVersion;
                    // Battery level is read only from records longer than 13 bytes. With a nonzero
                    // offset, the record goes through Parser.CopyArray with that offset first.
                    if (device.ManufacturerData.ScanRecord.Length > 13)
                    {
                        manikin.BatteryLevel = DeviceInfoDataSet.DeserializeBatteryLevel(device.ManufacturerData.ScanRecordOffset == 0 ? device.ManufacturerData.ScanRecord : Parser.CopyArray(device.ManufacturerData.ScanRecord, device.ManufacturerData.ScanRecordOffset));
                    }
                }
            }
            else
            {
                // New devices must be stronger than -76 dBm: -80 is dropped and -70 is kept.
                if (e.Device.Rssi <= MINIMUM_RSSI)
                {
                    return;
                }

                var manikinViewModel = new FirmwareUpdateManikinViewModel(device, firmwareVersion);

                if (!e.Device.ManufacturerData.HasQcprSensor)
                {
                    return;
                }

                lock (_manikinListLockObject)
                {
                    // TryAdd fails if another callback already added this id, which keeps a
                    // duplicate out of the list.
                    if (_discoveredDevices.TryAdd(device.ID, manikinViewModel))
                    {
                        VisibleManikins.Add(manikinViewModel);

                        ReSortManikins(manikinViewModel);
                    }
                }
            }
        }

        /// <summary>
        /// Performs one insertion-sort step. Starting at the manikin's index, it swaps with the
        /// entry above while IsHigherInList holds and stops at the first entry that should stay
        /// above. A manikin not in the list has index -1, so the loop does nothing.
        /// </summary>
        private void ReSortManikins(FirmwareUpdateManikinViewModel changedManikin)
        {
            for (int i = VisibleManikins.IndexOf(changedManikin); i > 0; i--)
            {
                if (!IsHigherInList(changedManikin, VisibleManikins[i - 1]))
                {
                    break;
                }

                VisibleManikins.Move(i, i - 1);
            }
        }

        /// <summary>
        /// Ranks manikins in this order: DFU in progress, then upgradable firmware, then latest
        /// firmware, then the rest. Within the upgradable, latest and remaining tiers, stronger
        /// Rssi wins; for example, upgradable manikins at -60 and -70 put -60 higher. Two manikins
        /// both in DFU never swap.
        /// </summary>
        private bool IsHigherInList(FirmwareUpdateManikinViewModel manikin1, FirmwareUpdateManikinViewModel manikin2)
        {
            if (manikin1.DfuInprogress)
            {
                return !manikin2.DfuInprogress;
            }

            if (manikin2.DfuInprogress)
            {
                return false;
            }

            var count = manikin1.Rssi > manikin2.Rssi;
            if (manikin1.IsFirmwareUpgradable)
            {
                return !manikin2.IsFirmwareUpgradable || count;
            }

            if (manikin2.IsFirmwareUpgradable)
            {
                return false;
            }

            if (manikin1.HasLatestFirmware)
            {
                return !manikin2.HasLatestFirmware || count;
            }

            if (manikin2.HasLatestFirmware)
            {
                return false;
            }

            return count;
        }

        protected virtual void Dispose(bool disposing)
        {
            // The body runs once; the disposing flag is not checked, so all teardown happens on
            // the first call.
            if (!_disposedValue)
            {
                if (_pruneTimer != null)
                {
                    _pruneTimer.Elapsed -= PruneDevices;
                    _pruneTimer.Stop();
                    _pruneTimer.Dispose();
                }

                // Scanning methods must not be called after this point, because the timer is
                // disposed and the adapter reference cleared.
                _adapter.DeviceDiscovered -= _adapter_DeviceDiscovered;
                _adapter                  =  null;

                lock (_manikinListLockObject)
                {
                    VisibleManikins.Clear();
                }

                _discoveredDevices = null;

                _disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        public async Task StartScanning()
        {
            _pruneTimer.Start();

            // Removing before adding keeps a repeated StartScanning call from subscribing the
            // handler twice.
            _adapter.DeviceDiscovered -= _adapter_DeviceDiscovered;
            _adapter.DeviceDiscovered += _adapter_DeviceDiscovered;

            // The handler is attached before the scan starts, so discoveries can arrive before
            // this await returns.
            await _adapter.StartScanningForDevices();
        }

        public void StopScanning()
        {
            _pruneTimer.Stop();

            // Discovered manikins stay in the list after stopping. With the prune timer stopped,
            // they do not expire until scanning resumes.
            _adapter.DeviceDiscovered -= _adapter_DeviceDiscovered;
            _adapter.StopScanningForDevices();
        }

        /// <summary>
        /// Rejects advertisements that lack manufacturer data, are flagged IsLittleBaby, or fail
        /// IsQcprCompatibleDevice.
        /// </summary>
        private bool IsRelevantDevice(IDevice device)
        {
            if (device.ManufacturerData == null)
            {
                return false;
            }

            if (device.ManufacturerData.IsLittleBaby)
            {
                return false;
            }

            if (!device.ManufacturerData.IsQcprCompatibleDevice(""))
            {
                return false;
            }

            return true;
        }
    }
}
