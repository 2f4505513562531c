/*
 * Drives one firmware upgrade or downgrade of a single manikin over Nordic DFU and mirrors its
 * state into the manikin view model. StartAsync rediscovers the device on a new adapter, checks
 * eligibility, creates the DFU client, hooks its events, starts it and arms watchdog timers.
 * Progress, error and state events update DfuInprogress and DfuProgress and raise DfuFailed or
 * DfuFinished. _upgradeHasStarted and _upgradeHasFinished are shared flags that let the watchdogs
 * decide whether to give up, and Dispose releases the DFU client and the new adapter.
 */
using System;
using System.Threading.Tasks;
using JsonEvents;
using Zalrevel.PCL.BLE.DFU;
using Zalrevel.PCL.Bluetooth.BLE;
using Zalrevel.PCL.Common.Helpers;
using QCPR;
using QCPR.Bluetooth;
using QCPRClassroom.ViewModels;
using Xamarin.Forms;

namespace QCPRClassroom.Utils
{
    public class ManikinUpgrader : IDisposable
    {
        private FirmwareUpdateManikinViewModel _manikinViewmodel;
        private bool                           _downGrade;
        private INordicDfu                     _dfu;
        private IDevice                        _dfuDevice;

        /// <summary>
        /// Read once when the type initializes, and written into the view model after a completed
        /// DFU.
        /// </summary>
        private static readonly Version LatestFirmwareVersion = DependencyService.Get<IDfuProvider>().LatestFirmwareVersion();
        /// <summary>
        /// Set by the first progress event. The 20-second watchdog uses it to tell a stalled start
        /// from a slow upgrade.
        /// </summary>
        private        bool             _upgradeHasStarted;
        /// <summary>
        /// Set by completion, abort or error, and stops both watchdogs from acting.
        /// </summary>
        private        bool             _upgradeHasFinished;
        private        bool             _disposedValue;

        public event EventHandler<string> DfuFailed;
        public event EventHandler<bool> DfuFinished;

        public ManikinUpgrader(FirmwareUpdateManikinViewModel manikin, bool downGrade = false)
        {
            _manikinViewmodel = manikin;
            _downGrade        = downGrade;
        }

        internal async Task StartAsync()
        {
            try
            {
                // Set first so the discoverer ranks this manikin at the top while the upgrade
                // runs. Every failure path clears it again.
                _manikinViewmodel.DfuInprogress = true;
                
                try
                {
                    _dfuDevice = await _manikinViewmodel.Device.GetDeviceOnNewAdapterAsync();
                }
                catch (Exception e)
                {
                    // Only one retry is made. A second failure propagates to the outer catch,
                    // which reports it through DfuFailed and rethrows.
                    Log.Error("Failed to rediscover manikin on new adapter", e, "DFURSRCHREDISC01");
                    
                    // Try one more time
                    _dfuDevice = await _manikinViewmodel.Device.GetDeviceOnNewAdapterAsync();
                }

                var firmwareProvider = DependencyService.Get<IDfuProvider>();

                // In any operating mode other than 2, the manikin is connected and authenticated
                // first. For an upgrade, its current firmware is read and checked with
                // AllowUpgradeOfDevice, and a refusal throws into the outer catch; downgrades skip
                // the version check.
                if (_dfuDevice.ManufacturerData.OperatingMode != 2)
                {
                    var qcprDevice = new QcprDevice(_dfuDevice);

                    await qcprDevice.ConnectAndAuthenticateAsync();

                    if (!_downGrade)
                    {
                        var firmwareResult = await qcprDevice.ReadFirmwareAsync();

                        // The revision string must parse as a Version such as "2.3.1", otherwise
                        // the Version constructor throws.
                        var version = new Version(DeviceInformationService.GetFirmwareRevisionString(firmwareResult.Characteristic.Value));

                        if (!firmwareProvider.AllowUpgradeOfDevice(qcprDevice.Device, version))
                        {
                            throw new Exception("This manikin is not upgradable");
                        }
                    }
                }

                // Events are attached before Start, so no early progress or error is missed.
                _dfu = _downGrade
                           ? firmwareProvider.GetOldNordicDfu(_dfuDevice)
                           : firmwareProvider.GetNordicDfu(_dfuDevice);

                _dfu.DfuProgress     += _dfu_DfuProgress;
                _dfu.DfuError        += _dfu_DfuError;
                _dfu.DfuStateChange  += _dfu_DfuStateChange;
                _dfu.Start(DfuOperationMode.StartDevice);

                // This watchdog runs in the background. If no progress event has arrived after 20
                // seconds, the DFU is disposed and reported as an error. If progress did arrive, a
                // second 240-second timer starts, giving about 260 seconds in all before a timeout
                // error.
                Task.Delay(20000).ContinueWith(task =>
                {
                    if (_upgradeHasFinished || _disposedValue)
                    {
                        return;
                    }

                    if (!_upgradeHasStarted)
                    {
                        // The manikin was not able to start the upgrade within a reasonable time,
                        // this ends the upgrade process for this manikin.
                        _dfu.Dispose();
                        _dfu_DfuError(this, new DfuErrorEvent("Did not manage to start upgrade in 20 seconds...", _dfuDevice, DfuOperationMode.StartDevice));
                    }
                    else
                    {
                        // If we havn't finished in 240 seconds, it's done for
                        Task.Delay(240000).ContinueWith(task2 =>
                        {
                            if (!_upgradeHasFinished && !_disposedValue)
                            {
                                _dfu.Dispose();
                                _dfu_DfuError(this, new DfuErrorEvent("Did not manage to finish upgrade in 4 minutes...", _dfuDevice, DfuOperationMode.StartDevice));
                            }
                        });
                    }
                });
            }
            catch (Exception e)
            {
                // Setup failures are logged, reported through DfuFailed with the exception message
                // and rethrown to the caller. _dfuDevice may still be null here if rediscovery
                // failed.
                Log.Error("DFU initialization failed", e, "MUDFUINIT01");
                _dfu_DfuError(this, new DfuErrorEvent(e.Message, _dfuDevice, DfuOperationMode.StartDevice));
                throw;
            }
        }

        private void _dfu_DfuProgress(object sender, DfuProgress progress)
        {
            // The percent is divided by 100 for the view model, so 45 becomes 0.45.
            _manikinViewmodel.DfuProgress = progress.ProgressPercent / 100f;
            _upgradeHasStarted            = true;
        }

        private void _dfu_DfuError(object sender, DfuErrorEvent msg)
        {
            // Shared by DFU library errors, watchdog timeouts and setup failures, so every failure
            // resets the view model the same way and marks the upgrade finished.
            _upgradeHasFinished             = true;
            _manikinViewmodel.DfuInprogress = false;
            _manikinViewmodel.DfuProgress   = 0;

            DfuFailed?.Invoke(this, msg.Error);
        }

        private void _dfu_DfuStateChange(object sender, DfuState dfuState)
        {
            // Only completion and abort are handled; other states are ignored. Both mark the
            // upgrade finished, and DfuFinished carries true only for completion.
            switch (dfuState)
            {
                case DfuState.DfuCompleted:
                    _manikinViewmodel.FirmwareVersion   = LatestFirmwareVersion;
                    _manikinViewmodel.DfuInprogress     = false;
                    _manikinViewmodel.DfuProgress       = 0;
                    _manikinViewmodel.FirmwareUpgraded  = true;
                    _upgradeHasFinished                 = true;
                    DfuFinished?.Invoke(this, true);
                    break;
                case DfuState.DfuAborted:
                    _upgradeHasFinished             = true;
                    _manikinViewmodel.DfuInprogress = false;
                    _manikinViewmodel.DfuProgress   = 0;
                    DfuFinished?.Invoke(this, false);
                    break;
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            // Runs once. With disposing true, the DFU client and the adapter the device was
            // rediscovered on are disposed. References are cleared either way, and _disposedValue
            // also makes pending watchdogs return without acting.
            if (!_disposedValue)
            {
                if (disposing)
                {
                    _dfu?.Dispose();
                    _dfuDevice?.Adapter?.Dispose();
                }

                _dfuDevice          = null;
                _manikinViewmodel   = null;
                _disposedValue      = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
    }
}
