/*
 * Turns a BLE adapter's DeviceDiscovered events into Rx streams, one per device ID, and keeps the
 * latest IDevice object seen for each ID. An optional filter drops unwanted advertisements before
 * grouping. For each new ID, the group is stored for lookup and a callback is told of the ID. Each
 * later packet then updates the device record and goes to a packet callback on task pool threads.
 * GetDefault wires those packets into a DataManager as ClassroomSensor readings, and Dispose ends
 * the subscriptions, which detaches the event handler.
 */
using Zalrevel.PCL.Bluetooth.BLE;
using QCPR.AdvertisedData.Scoring;
using QCPR.AdvertisedData.Scoring.DataCollection;
using QCPRClassroom.Helpers;
using QCPRClassroom.Resolvers;
using QCPRClassroom.ViewModels.MainPage;
using System;
using System.Collections.Generic;
using System.Reactive.Concurrency;
using System.Reactive.Linq;

namespace QCPRClassroom
{
    /// <summary>The observable ble adapter.</summary>
    public class ObservableBLEAdapter : IDisposable
    {
        /// <summary>The default filter.</summary>
        public static Func<DeviceDiscoveredEventArgs, bool> DefaultFilter { get; } = ev =>
        {
            if (ClassroomFirmware.DeviceSupportsClassroom(ev.Device))
            {
                // The manikin number comes from the advertised device name: a name such as "7"
                // gives 7, which must be visible in the chosen grid size, while a name that yields
                // null rejects the device.
                int? manikinNumber = Parser.StringToNullableInt(ev.Device.ManufacturerData.DeviceName);
                // Little baby manikins are rejected even when their number would fit the grid.
                if (ev.Device.ManufacturerData.IsLittleBaby == true)
                {
                    return false;
                }
                if (manikinNumber != null && Controls.ClassroomGrid.ClassroomGridResolver.ManikinVisibleInSelectedGridSize((int)manikinNumber))
                {
                    return true;
                }
            }

            return false;
        };

        /// <summary>Filter disregarding manikin number</summary>
        public static Func<DeviceDiscoveredEventArgs, bool> FilterDisregardingManikinNumber { get; } = ev =>
        {
            // Accepts any classroom-capable device, whatever its name or manikin type.
            if (ClassroomFirmware.DeviceSupportsClassroom(ev.Device))
            {
                return true;
            }

            return false;
        };

        readonly IList<IDisposable> _disposables = new List<IDisposable>();
        readonly Action<Guid> _newDeviceDiscovered;
        readonly Action<DeviceDiscoveredEventArgs> _newPackageForDevice;
        /// <summary>
        /// Holds the latest device object for each ID; it is replaced on every packet and guarded
        /// by locking on the dictionary itself.
        /// </summary>
        readonly Dictionary<Guid, IDevice> _knownDevices = new Dictionary<Guid, IDevice>();
        /// <summary>
        /// Holds the per-device streams from the grouping; one is added per new ID, and
        /// GetObservableForDeviceId returns them.
        /// </summary>
        readonly Dictionary<Guid, IObservable<System.Reactive.EventPattern<DeviceDiscoveredEventArgs>>> _lookupOfObservablesPerDevice = new Dictionary<Guid, IObservable<System.Reactive.EventPattern<DeviceDiscoveredEventArgs>>>();

        private bool _disposedValue;

        /// <summary>Initializes a new instance of the <see cref="ObservableBLEAdapter" /> class.</summary>
        /// <param name="adapter">The adapter.</param>
        /// <param name="filter">The filter.</param>
        /// <param name="newDeviceDiscovered">The new device discovered.</param>
        /// <param name="newPackageForDevice">The new package for device.</param>
        public ObservableBLEAdapter(
            IAdapter adapter,
            Func<DeviceDiscoveredEventArgs, bool> filter = null,
            Action<Guid> newDeviceDiscovered = null,
            Action<DeviceDiscoveredEventArgs> newPackageForDevice = null)
        {
            _newDeviceDiscovered = newDeviceDiscovered;
            _newPackageForDevice = newPackageForDevice;

            // Subscribing attaches a handler to DeviceDiscovered and disposing detaches it. A null
            // filter lets every event through, and grouping by device ID emits a new group only
            // the first time an ID passes the filter.
            var stream =
                Observable.FromEventPattern<DeviceDiscoveredEventArgs>(
                    ev => adapter.DeviceDiscovered += ev,
                    ev => adapter.DeviceDiscovered -= ev)
                .Where(s => filter == null || filter(s.EventArgs))
                .GroupBy(s => s.EventArgs.Device.ID)
                .Select(devicegroup => devicegroup);

            _disposables = new List<IDisposable>();
            {
                var subscription = stream
                                    .ObserveOn(TaskPoolScheduler.Default)
                                    .Subscribe(device =>
                                    {
                                        // Each key arrives once per group, so Add runs at most
                                        // once per device ID.
                                        _lookupOfObservablesPerDevice.Add(device.Key, device);

                                        _newDeviceDiscovered?.Invoke(device.Key);
                                        // Each device's packets are handled on the task pool, so
                                        // the callbacks can run on several threads at once; the
                                        // dictionary writes are serialized by a lock.
                                        var dataPackagesPerDevice = device.ObserveOn(TaskPoolScheduler.Default)
                                                                            .Subscribe(deviceEvent =>
                                                                            {
                                                                                lock (_knownDevices)
                                                                                {
                                                                                    _knownDevices[deviceEvent.EventArgs.Device.ID] = deviceEvent.EventArgs.Device;
                                                                                }

                                                                                _newPackageForDevice?.Invoke(deviceEvent.EventArgs);
                                                                            });
                                        // The per-device subscriptions are kept so that Dispose
                                        // ends them together with the outer one.
                                        _disposables.Add(dataPackagesPerDevice);
                                    });
                _disposables.Add(subscription);
            }
        }

        /// <summary>Gets the observable for device id</summary>
        public IObservable<System.Reactive.EventPattern<DeviceDiscoveredEventArgs>> GetObservableForDeviceId(Guid id)
        {
            // Returns null for an ID that has not yet passed the filter.
            if (_lookupOfObservablesPerDevice.TryGetValue(id, out var device))
            {
                return device;
            }

            return null;
        }

        /// <summary>Gets the device</summary>
        public IDevice GetDevice(Guid id)
        {
           lock (_knownDevices)
           {
               // Returns null for an unknown ID; otherwise it returns the device object from the
               // most recent packet.
               return _knownDevices.TryGetValue(id, out var device) ? device : null;
           }
        }

        /// <summary>Gets the default</summary>
        public static ObservableBLEAdapter GetDefault(IAdapter adapter, DataManager dataManager, List<ClassroomFeedbackCell> cells)
        {
            // No new-device callback is set. Every accepted packet is wrapped in a ClassroomSensor
            // and handed, with the same cells list, to ProcessData on task pool threads.
            return new ObservableBLEAdapter(adapter,
                DefaultFilter,
                newPackageForDevice: deviceEvent =>
                {
                    ClassroomSensor classroomSensor = new ClassroomSensor(deviceEvent);
                    dataManager.ProcessData(classroomSensor, cells);
                });
        }

        protected virtual void Dispose(bool disposing)
        {
            // A second call does nothing. With disposing set to false, only the flag is set and no
            // subscription is ended.
            if (!_disposedValue)
            {
                if (disposing && _disposables != null)
                {
                    foreach (var disposable in _disposables)
                    {
                        disposable.Dispose();
                    }
                }
                _disposedValue = true;
            }
        }
        public void Dispose() => Dispose(true);
    }
}
