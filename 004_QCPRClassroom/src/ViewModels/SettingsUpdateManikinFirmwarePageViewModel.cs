/*
 * Drives a page that lists nearby manikins found by a firmware discoverer and starts firmware
 * upgrades on them. The visible list belongs to the discoverer. Scanning starts when the page
 * appears or the app resumes, and stops when the page disappears or the app sleeps. A request to
 * update a manikin passes a chain of checks, and each check may show a popup and stop. If it
 * passes them all, a ManikinUpgrader is created and tracked in a shared list. The upgrader's
 * finished and failed events remove it from that list under a lock and dispose it, which frees a
 * slot for another upgrade.
 */
using System;
using QCPR.Bluetooth;
using QCPRClassroom.Interfaces;
using Xamarin.Forms;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using Zalrevel.PCL.Common.Helpers;
using QCPRClassroom.Utils;
using QCPRTranslation.AppResources;
using AppResources = QCPRTranslation.AppResources;
using System.Threading.Tasks;
using Zalrevel.Accessibility.Services;
using QCPRClassroom.Settings;
using QCPRClassroom.Language;

namespace QCPRClassroom.ViewModels
{
    public class SettingsUpdateManikinFirmwarePageViewModel : ViewModelBase
    {
        /// <summary>
        /// Returns the discoverer's collection directly, so every change to the list comes from the
        /// discoverer.
        /// </summary>
        public ObservableCollection<FirmwareUpdateManikinViewModel> VisibleManikins
        {
            get
            {
                return _manikinDiscoverer.VisibleManikins;
            }
        }

        /// <summary>
        /// True when any visible manikin reports a DFU in progress. It is computed on every read,
        /// so it raises no change notification of its own.
        /// </summary>
        public bool DfuUpdateInProgress { get { return VisibleManikins.Any(m => m.DfuInprogress); } }

        private readonly FirmwareDiscoverer _manikinDiscoverer;
        /// <summary>
        /// Holds the upgraders that have started and have not yet raised a finished or failed
        /// event. Its count is checked against the cap before each new upgrade.
        /// </summary>
        private readonly List<ManikinUpgrader> _upgradesInProgress = new List<ManikinUpgrader>();
        private static readonly Version LatestFirmwareVersion = DependencyService.Get<IDfuProvider>().LatestFirmwareVersion(); // Optimization: read it once.
        readonly IPopupService _popupService;
        /// <summary>
        /// Guards the adds to the upgrade list made here and the removes made in the two upgrader
        /// event handlers.
        /// </summary>
        private object _listLock = new object();
        /// <summary>
        /// Cap on tracked upgrades. A request made while six upgraders are tracked gets a wait
        /// popup instead of starting.
        /// </summary>
        private static int MAX_SIMULTANOUS_DFUS = 6;

        public SettingsUpdateManikinFirmwarePageViewModel(INavigationService navigationService, 
            IPopupService popupService, 
            IPageDialogService dialogService, 
            IAnalyticsService analyticsService) 
            : base(navigationService, dialogService, analyticsService)
        {
            _popupService = popupService;
            _manikinDiscoverer = new FirmwareDiscoverer();
        }

        public override void OnAppearing()
        {
            base.OnAppearing();
            StartScanning();
        }

        public DelegateCommand BackCommand
        {
            get
            {
                return new DelegateCommand(async () =>
                {
                    // While any upgrade runs, the page stays where it is and a popup explains why.
                    if (DfuUpdateInProgress)
                    {
                        await _popupService.ShowPopupAsync(
                            AppResources.Localization.Ok,
                            AppResources.Localization.No,
                            Language.Localization.FirmwareInProgressMessage, 
                            Language.Localization.FirmwareInProgressTitle, false);
                        
                    } else {
                        await NavigationService.GoBackAsync();
                    };
                });
            }
        }

        public DelegateCommand<FirmwareUpdateManikinViewModel> UpdateManikinCommand
        {
            get
            {
                return new DelegateCommand<FirmwareUpdateManikinViewModel>(async (item) =>
                {
                    await _updateManikinTask(item);
                });
            }
        }

        private async Task _updateManikinTask(FirmwareUpdateManikinViewModel item)
        {
            UpdateFirmware(item);
        }

        public FirmwareDiscoverer Discoverer
        {
            get { return _manikinDiscoverer; }
        }

        public override void OnDisappearing()
        {
            base.OnDisappearing();
            StopScanning();
        }

        public override void OnResume()
        {
            base.OnResume();
            StartScanning();
        }

        public override void OnSleep()
        {
            StopScanning();
            base.OnSleep();
        }

        public async Task StartScanning()
        {
            await Task.Delay(500);
            await _manikinDiscoverer.StartScanning();
        }

        public void StopScanning()
        {
            _manikinDiscoverer.StopScanning();
        }

        public void UpdateFirmware(FirmwareUpdateManikinViewModel manikinViewModel)
        {
            if (manikinViewModel == null) {
                return;
            }

            // A manikin that is already being upgraded only gets a status popup with the target
            // version and its device details.
            if (manikinViewModel.DfuInprogress)
            {
                _popupService.ShowPopupAsync(
                    AppResources.Localization.Yes,
                    AppResources.Localization.No,
                    AppResources.Localization.UpdatingToFirmware + LatestFirmwareVersion + ".\n\n" + GetDeviceInfo(manikinViewModel),
                    AppResources.Localization.UpdateInProgress, false);
                return;
            }

            // Manikins on the latest firmware are refused unless debug mode is on, so debug mode
            // lets a current manikin be flashed again.
            if (manikinViewModel.HasLatestFirmware && !DebugSettings.IsDebugMode)
            {
                _popupService.ShowPopupAsync(
                    AppResources.Localization.Yes,
                    AppResources.Localization.No,
                    AppResources.Localization.ManikinHasLatestFirmware + "\n" + GetDeviceInfo(manikinViewModel),
                    AppResources.Localization.AlreadyUpdated, false);
                return;
            }
            // Compares the number of started but unfinished upgrades with the cap before any new
            // upgrader is created.
            if (_upgradesInProgress.Count >= MAX_SIMULTANOUS_DFUS)
            {
                _popupService.ShowPopupAsync(
                    AppResources.Localization.Yes,
                    AppResources.Localization.No,
                    "There are already upgrades in progress, please wait until one of them is finished before starting another.",
                    AppResources.Localization.UpdateInProgress, false);
                return;
            }
            // Debug mode bypasses the upgradability check. Otherwise a manikin that is neither
            // current nor upgradable falls through here with no popup, and nothing happens.
            if (manikinViewModel.IsFirmwareUpgradable || DebugSettings.IsDebugMode)
            {
                var upgrade = new ManikinUpgrader(manikinViewModel, DebugSettings.IsDebugMode);
                // The handlers are attached before StartAsync, so a finish or failure raised
                // during start still reaches them and frees the slot.
                upgrade.DfuFailed += Upgrader_DfuFailed;
                upgrade.DfuFinished += Upgrader_DfuFinished;
                lock (_listLock)
                {
                    _upgradesInProgress.Add(upgrade);
                }

                // The start is not awaited. The task goes to the logger with a label and a code,
                // and the logger records it if it fails.
                Log.LogIfFailed(upgrade.StartAsync(), "Firmware upgrade", "UPDFU01");
            }
        }

        /// <summary>
        /// Builds a multi-line device summary (model, name, firmware, address, signal strength)
        /// that is appended to popup messages.
        /// </summary>
        private string GetDeviceInfo(FirmwareUpdateManikinViewModel vm) => 
            $"Model: {vm.Device.ManufacturerData.DeviceType}\nName: {vm.Device.ManufacturerData.DeviceName}\nFirmware: {vm.FirmwareVersion}\nAddress:{vm.Device.Address}\nRssi: {vm.Rssi}";

        public void Upgrader_DfuFinished(object sender, bool e)
        {
            // The sender is cast to an upgrader. If the sender is anything else, Remove finds
            // nothing and the null-conditional skips the dispose.
            var upgrader = sender as ManikinUpgrader;
            lock (_listLock)
            {
                _upgradesInProgress.Remove(upgrader);
            }

            upgrader?.Dispose();
        }

        public void Upgrader_DfuFailed(object sender, string msg)
        {
            var upgrader = sender as ManikinUpgrader;
            lock (_listLock)
            {
                _upgradesInProgress.Remove(upgrader);
            }

            upgrader?.Dispose();
            msg = msg.Replace("DeviceDisconnected: ", ""); // Filter out DFU technical error message.

            // The failure popup passes empty text for its second button.
            _popupService.ShowPopupAsync(Language.Localization.Ok, string.Empty, msg, AppResources.Localization.UpgradeFailed, false);
        }
    }
}
