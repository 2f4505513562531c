/*
 * Wraps one scanned manikin in a firmware update list, deciding whether it can be updated and what
 * screen readers say about its update icon. IsFirmwareUpgradable checks, in order, for an update
 * in progress, bootloader mode, an unknown version and then the provider's AllowUpgradeOfDevice.
 * Its getter also writes VoiceOverIconUpdate as a side effect. The FirmwareVersion and
 * DfuInprogress setters raise change notices for the derived read-only flags so bound views read
 * them again. The latest version is fetched once from IDfuProvider, or fixed at design time.
 */
using System;
using Zalrevel.PCL.Bluetooth.BLE;
using QCPR.Bluetooth;
using QCPRClassroom.Models;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace QCPRClassroom.ViewModels
{
    public class FirmwareUpdateManikinViewModel : ManikinModel
    {
        private const string UpdateNowConst = "Update now button";
        private const string UpdatingConst = "Updating";
        private const string UpdatedConst = "Updated";

        /// <summary>
        /// Being static, this is read once when the type is first used; in design mode a fixed
        /// version replaces the DependencyService lookup.
        /// </summary>
        private static readonly Version LatestFirmwareVersion =
            DesignMode.IsDesignModeEnabled ? new Version(1, 4, 2, 165) : DependencyService.Get<IDfuProvider>().LatestFirmwareVersion();

        private string _voiceOverIconUpdate;
        private Version _firmwareVersion;
        /// <summary>
        /// Starting at 100 keeps LowBattery false until a real level is assigned.
        /// </summary>
        private int _batteryLevel = 100;
        private bool _dfuInProgress;
        private double _dfuProgress;
        private bool _firmwareUpgraded;

        public FirmwareUpdateManikinViewModel(IDevice device, Version firmwareVersion) : base(device)
        {
            _firmwareVersion = firmwareVersion;
        }

        public FirmwareUpdateManikinViewModel(string name, Version version, int rssi, IDevice device) : base(device)
        {
            Name = name;
            _firmwareVersion = version;
            UpdateRssi(rssi);
        }

        public string VoiceOverIconUpdate
        {
            get { return _voiceOverIconUpdate ; }
            set { SetProperty(ref _voiceOverIconUpdate, value); }
        }

        public bool IsFirmwareUpgradable
        {
            get {
                // The order matters: a running update wins over bootloader mode, and bootloader
                // mode counts as upgradable even when the version is unknown.
                if (_dfuInProgress)
                {
                    VoiceOverIconUpdate = UpdatingConst;
                    return false;
                }
                if (Device?.ManufacturerData?.OperatingMode == (byte)OperatingMode.Bootloader)
                {
                    VoiceOverIconUpdate = UpdateNowConst;
                    return true;
                }
                if (_firmwareVersion == null)
                {
                    return false;
                }
                // The provider decides only once a version is known. An existing "Updated" label
                // is kept, so a finished device is not announced as "Update now button" again.
                if (DependencyService.Get<IDfuProvider>().AllowUpgradeOfDevice(Device, _firmwareVersion))
                {
                    if (VoiceOverIconUpdate != UpdatedConst)
                    {
                        VoiceOverIconUpdate = UpdateNowConst;
                    }
                    return true;
                }
                    return false;
            }
        }

        public Version FirmwareVersion
        {
            get => _firmwareVersion;
            set
            {
                if (!SetProperty(ref _firmwareVersion, value)) return;
                // The derived properties have no setters, so their change notices are raised here
                // by hand.
                RaisePropertyChanged(nameof(FirmwareVersion));
                RaisePropertyChanged(nameof(IsFirmwareUpgradable));
                RaisePropertyChanged(nameof(UnknownStatus));
                RaisePropertyChanged(nameof(HasLatestFirmware));
                RaisePropertyChanged(nameof(FirmwareVersionString));
                RaisePropertyChanged(nameof(FirmwareVersionStringVoiceOver));
                RaisePropertyChanged(nameof(VoiceOverIconUpdate));
            }
        }

        public string FirmwareVersionString
        {
            get
            {
                if (_firmwareVersion == null)
                {
                    // An unknown version and version 1.0.51 are both shown as a single space.
                    return " ";
                }
                if (_firmwareVersion == new Version(1, 0, 51))
                {
                    return " ";
                }

                // Every read of a known version writes it to Preferences under "DeviceFirmware",
                // so the last version displayed is the one stored.
                Preferences.Set("DeviceFirmware", _firmwareVersion?.ToString());
                return _firmwareVersion?.ToString();
            }
        }
        public string FirmwareVersionStringVoiceOver => "Firmware version, " + FirmwareVersionString;

        public bool DfuInprogress
        {
            get => _dfuInProgress;
            set
            {
                if (!SetProperty(ref _dfuInProgress, value)) return;
                // Only switching on sets the "Updating" label; switching off leaves it until
                // FirmwareUpgraded or IsFirmwareUpgradable replaces it.
                if (value)
                {
                    VoiceOverIconUpdate = UpdatingConst;
                }
                RaisePropertyChanged(nameof(DfuInprogress));
                RaisePropertyChanged(nameof(IsFirmwareUpgradable));
                RaisePropertyChanged(nameof(HasLatestFirmware));
                RaisePropertyChanged(nameof(UnknownStatus));
                RaisePropertyChanged(nameof(HasExpired));
                RaisePropertyChanged(nameof(DfuNotInProgress));
                RaisePropertyChanged(nameof(VoiceOverIconUpdate));
            }
        }

        public bool DfuNotInProgress { get { return !_dfuInProgress; } }

        /// <summary>
        /// True when no update runs and the device was last seen more than 4000 ms ago, e.g. 5 s
        /// ago.
        /// </summary>
        public bool HasExpired => !DfuInprogress && DateTime.UtcNow.Subtract(LastSeen).TotalMilliseconds > 4000;

        public bool HasLatestFirmware => _firmwareVersion == LatestFirmwareVersion && !_dfuInProgress;

        /// <summary>
        /// Like IsFirmwareUpgradable this null-checks Device and ManufacturerData.
        /// </summary>
        public bool UnknownStatus => !_dfuInProgress && Device?.ManufacturerData?.OperatingMode != (byte)OperatingMode.Bootloader &&
                                     (_firmwareVersion == null);

        public double DfuProgress
        {
            get => _dfuProgress;
            set => SetProperty(ref _dfuProgress, value);
        }

        /// <summary>
        /// A level of 10 counts as low; 11 does not.
        /// </summary>
        public bool LowBattery => BatteryLevel <= 10;

        public int BatteryLevel
        {
            get => _batteryLevel;
            set
            {
                // LowBattery is notified only when the level actually changes.
                if (SetProperty(ref _batteryLevel, value))
                    RaisePropertyChanged(nameof(LowBattery));
            }
        }

        public bool FirmwareUpgraded
        {
            get => _firmwareUpgraded;
            //Users are informed when the update is over.
            set {
                SetProperty(ref _firmwareUpgraded, value);
                // Only true writes the "Updated" label; setting false leaves the label as it was.
                if (value)
                {
                    VoiceOverIconUpdate = UpdatedConst;
                }
            }
        }
    }
}
