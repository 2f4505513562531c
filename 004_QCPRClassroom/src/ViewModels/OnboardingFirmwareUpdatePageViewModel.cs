/*
 * Drives the onboarding step where nearby manikins are listed and their firmware is updated over
 * Bluetooth DFU. A FirmwareDiscoverer owns the list of visible manikins, and scanning runs only
 * while the page is shown: OnAppearing starts it and OnDisappearing stops it. A tapped manikin
 * goes through UpdateManikinCommand into UpdateFirmware, which creates a ManikinUpgrader, tracks
 * it in a lock-guarded list capped at MAX_SIMULTANOUS_DFUS, and starts it. The upgrader's finished
 * and failed events remove it from the list and dispose it. Back, Skip and Next all refuse to
 * leave the page while any visible manikin reports a DFU in progress.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Zalrevel.PCL.Common.Helpers;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using QCPR.Bluetooth;
using QCPRClassroom.Constants;
using QCPRClassroom.Interfaces;
using QCPRClassroom.Language;
using QCPRClassroom.Utils;
using AppResources = QCPRTranslation.AppResources.Localization;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using static QCPRClassroom.Settings.Settings;


namespace QCPRClassroom.ViewModels
{

    public class OnboardingFirmwareUpdatePageViewModel : ViewModelBase
    {
        private readonly IPopupService _popupService;
        /// <summary>
        /// Resolved once through DependencyService when the type is first initialized, so every
        /// instance shares the same target version shown in the in-progress popup.
        /// </summary>
        private static readonly Version LatestFirmwareVersion = DependencyService.Get<IDfuProvider>().LatestFirmwareVersion();
        /// <summary>
        /// Upper bound on entries in _upgradesInProgress. With 6 upgraders tracked, a seventh
        /// request gets the wait popup, and nothing new starts until a finish or failure event
        /// removes one.
        /// </summary>
        private static int MAX_SIMULTANOUS_DFUS = 6;

        public ObservableCollection<FirmwareUpdateManikinViewModel> VisibleManikins => _manikinDiscoverer.VisibleManikins;
            /// <summary>
            /// Read from the per-manikin DfuInprogress flags, not from _upgradesInProgress, so the
            /// leave-page guards depend on what each manikin view model reports.
            /// </summary>
            public bool DfuUpdateInProgress => VisibleManikins.Any(m => m.DfuInprogress);
        private readonly List<ManikinUpgrader> _upgradesInProgress = new List<ManikinUpgrader>();
        /// <summary>
        /// Every Add and Remove on _upgradesInProgress happens under this lock, in both
        /// UpdateFirmware and the two upgrader event handlers.
        /// </summary>
        private Object _listLock = new Object();

        public OnboardingFirmwareUpdatePageViewModel(
                                INavigationService navigationService, 
                                IPageDialogService dialogService,
                                IPopupService popupService,
                                IAnalyticsService analyticsService) 
                                : base (navigationService, dialogService, analyticsService)
        {
            _popupService = popupService;
            _manikinDiscoverer = new FirmwareDiscoverer();
            // Sets the step flags on their backing fields inside the constructor, before any view
            // has bound to them.
            _pageIndex();
        }

        /// <summary>
        /// Shows the in-progress popup instead of navigating back while any visible manikin is
        /// mid-update.
        /// </summary>
        public DelegateCommand BackCommand => new DelegateCommand(async () =>
        {
            if (DfuUpdateInProgress)
            {
                await _popupService.ShowPopupAsync(AppResources.Ok, AppResources.No, Language.Localization.FirmwareInProgressMessage, Language.Localization.FirmwareInProgressTitle);
            }
            else
            {
                await NavigationService.GoBackAsync();
            }
        });

        private readonly FirmwareDiscoverer _manikinDiscoverer;

        public FirmwareDiscoverer Discoverer => _manikinDiscoverer;

        public override void OnAppearing()
        {
            base.OnAppearing();
            StartScanning();
        }

        

        public DelegateCommand<FirmwareUpdateManikinViewModel> UpdateManikinCommand => new DelegateCommand<FirmwareUpdateManikinViewModel>(async (FirmwareUpdateManikinViewModel item) => 
        {
            await _updateManikinTask(item);
        });

        async Task _updateManikinTask(FirmwareUpdateManikinViewModel item)
        {
            UpdateFirmware(item);
        }

        public override void OnDisappearing()
        {
            base.OnDisappearing();
            StopScanning();
        }

        public void StartScanning()
        {
            _manikinDiscoverer.StartScanning();
        }

        public void StopScanning()
        {
            _manikinDiscoverer.StopScanning();
        } 

        /// <summary>
        /// Null input is ignored. The in-progress popup ends the request. The already-updated popup
        /// only informs the user: it does not return, so execution continues to the cap check and
        /// the upgradable check below.
        /// </summary>
        public void UpdateFirmware(FirmwareUpdateManikinViewModel manikinViewModel)
        {
            if (manikinViewModel == null)
                return;

            if (manikinViewModel.DfuInprogress)
            {
                _popupService.ShowPopupAsync(AppResources.Yes, AppResources.No,
                    AppResources.UpdatingToFirmware + LatestFirmwareVersion + ".\n\n" + GetDeviceInfo(manikinViewModel), AppResources.UpdateInProgress);
                return;
            }
            if (manikinViewModel.HasLatestFirmware && !Settings.DebugSettings.IsDebugMode)
            {
                // https://stackoverflow.com/questions/43818066/using-newline-in-string-xamarin
                _popupService.ShowPopupAsync(AppResources.Yes, AppResources.No,
                    $"{AppResources.ManikinHasLatestFirmware}\n{GetDeviceInfo(manikinViewModel)}", AppResources.AlreadyUpdated);
            }
            // Checked before an upgrader is created, so a rejected request leaves no event
            // subscriptions or list entry behind.
            if (_upgradesInProgress.Count >= MAX_SIMULTANOUS_DFUS)
            {
                _popupService.ShowPopupAsync(AppResources.Yes, AppResources.No,
                    "There are already upgrades in progress, please wait until one of them is finished before starting another.", AppResources.UpdateInProgress);
                return;
            }
            // Debug mode skips the upgradable check, so any manikin that got past the earlier
            // checks is upgraded. Outside debug mode, a manikin that is neither in progress nor
            // upgradable falls through here with no popup.
            if (manikinViewModel.IsFirmwareUpgradable || Settings.DebugSettings.IsDebugMode)
            {
                var upgrader = new ManikinUpgrader(manikinViewModel, Settings.DebugSettings.IsDebugMode);
                // The handlers are attached and the upgrader is added to the list before
                // StartAsync runs, so a finish or failure raised early still finds the entry to
                // remove.
                upgrader.DfuFailed += Upgrader_DfuFailed;
                upgrader.DfuFinished += Upgrader_DfuFinished;
                lock (_listLock)
                {
                    _upgradesInProgress.Add(upgrader);
                }
                // The start task is not awaited here. It is passed to Log.LogIfFailed with a label
                // and a code, and UpdateFirmware returns while the upgrade runs.
                Log.LogIfFailed(upgrader.StartAsync(), "Firmware upgrade", "UPDFU01");
            }
        }

        /// <summary>
        /// Builds the five-line device summary (model, name, firmware, address, signal strength)
        /// that is appended to the in-progress and already-updated popups.
        /// </summary>
        private string GetDeviceInfo(FirmwareUpdateManikinViewModel vm)
        {
            return "Model: " + vm.Device.ManufacturerData.DeviceType + "\n" +
                    "Name: " + vm.Device.ManufacturerData.DeviceName + "\n" +
                    "Firmware: " + vm.FirmwareVersion + "\n" +
                    "Address:" + vm.Device.Address + "\n" +
                    "Rssi: " + vm.Rssi;
        }

        /// <summary>
        /// If sender is not a ManikinUpgrader, the cast yields null, Remove finds nothing, and
        /// Dispose is skipped by the null-conditional call.
        /// </summary>
        public void Upgrader_DfuFinished(object sender, bool e)
        {
            var upgrader = sender as ManikinUpgrader;
            lock (_listLock)
            {
                _upgradesInProgress.Remove(upgrader);
            }
            upgrader?.Dispose();
        }

        /// <summary>
        /// Does the same removal and disposal as the finished handler, then reports msg to the user
        /// in a popup whose second button label is an empty string.
        /// </summary>
        public void Upgrader_DfuFailed(object sender, string msg)
        {
            var upgrader = sender as ManikinUpgrader;
            lock (_listLock)
            {
                _upgradesInProgress.Remove(upgrader);
            }
            upgrader?.Dispose();
            _popupService.ShowPopupAsync(Language.Localization.Ok, string.Empty, msg, AppResources.UpgradeFailed);
        }


        public DelegateCommand SkipCommand => new DelegateCommand(async () =>
        {
            if (DfuUpdateInProgress)
            {
                await _popupService.ShowPopupAsync(AppResources.Ok, AppResources.No, Language.Localization.FirmwareInProgressMessage, Language.Localization.FirmwareInProgressTitle);
            }
            else
            {
                await SkipActionAsync();
            }

        });
        
        private async Task SkipActionAsync()
        {
            var result = await _popupService.ShowPopupAsync(AppResources.Continue, Language.Localization.Skip, Language.Localization.OnboardingSkipMessage, Language.Localization.OnboardingSkipHeader, true);
            // Only a false result from the popup ends onboarding: ShowOnBoarding is cleared before
            // navigating to the main page. Any other result leaves the user on this page.
            if (!result)
            {
                Settings.Settings.ShowOnBoarding = false;
                await NavigationService.NavigateAsync(NavigationConstants.GoToMainPageWithNavigationPage);
            }
        }

        /// <summary>
        /// Uses the same in-progress guard as Back and Skip. With no update running, it moves on to
        /// the first introduction page.
        /// </summary>
        public DelegateCommand NextCommand => new DelegateCommand(async () =>
        {
            if (DfuUpdateInProgress)
            {
                await _popupService.ShowPopupAsync(AppResources.Ok, AppResources.No, Language.Localization.FirmwareInProgressMessage, Language.Localization.FirmwareInProgressTitle);
            }
            else
            {
                await NextActionAsync();
            }
        });

        private async Task NextActionAsync()
        {
            await NavigationService.NavigateAsync(NavigationConstants.OnboardingIntroductionFirstPage);
        }
        /// <summary>
        /// Of the six step flags, only OnboardingFirmwareUpdate is true, which marks this page as
        /// the current onboarding step. The two introduction view models set their own flag the
        /// same way.
        /// </summary>
        private void _pageIndex()
        {
            _onboardingSelectNo=false;
            _onboardingClassroomSetup = false;
            _onboardingRename = false;
            _onboardingFirmwareUpdate = true;
            _onboardingIntroductionFirst= false;
            _onboardingIntroductionSecond= false;
        }


        private bool _onboardingSelectNo;
        public bool OnboardingSelectNo
        {
            get => _onboardingSelectNo;
            set => SetProperty(ref _onboardingSelectNo, value);
        }

        private bool _onboardingClassroomSetup;
        public bool OnboardingClassroomSetup
        {
            get => _onboardingClassroomSetup;
            set => SetProperty(ref _onboardingClassroomSetup, value);
        }

        private bool _onboardingRename;
        public bool OnboardingRename
        {
            get => _onboardingRename;
            set => SetProperty(ref _onboardingRename, value);
        }

        private bool _onboardingFirmwareUpdate;
        public bool OnboardingFirmwareUpdate
        {
            get => _onboardingFirmwareUpdate;
            set => SetProperty(ref _onboardingFirmwareUpdate, value);
        }

        private bool _onboardingIntroductionFirst;
        public bool OnboardingIntroductionFirst
        {
            get => _onboardingIntroductionFirst;
            set => SetProperty(ref _onboardingIntroductionFirst, value);
        }
        
        private bool _onboardingIntroductionSecond;
        public bool OnboardingIntroductionSecond
        {
            get => _onboardingIntroductionSecond;
            set => SetProperty(ref _onboardingIntroductionSecond, value);
        }


    }
}
