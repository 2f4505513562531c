/*
 * Drives the onboarding step that finds one manikin at a time and gives it a new number.
 * OnAppearing resets the view to the activating step and, on Android, requests location permission
 * and enables Bluetooth. ScanForManikinCommand starts the shared Discoverer. The first discovery
 * stops the scan, opens a Renamer for that manikin, seeds the number picker and, after a short
 * pause, shows the connected page. SaveCommand writes the picked number (retrying once with a new
 * renamer after an exception), shows the label page for five seconds, then returns to the connect
 * step for the next manikin. Leaving the page or sleeping stops scanning and releases the renamer;
 * resuming returns to the connect step.
 */
using System;
using System.Threading.Tasks;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using QCPRClassroom.Constants;
using QCPRClassroom.Helpers;
using QCPRClassroom.Interfaces;
using QCPRClassroom.Language;
using QCPRClassroom.Models;
using QCPRClassroom.Settings;
using QCPRClassroom.Utils;
using Xamarin.Essentials;
using Xamarin.Forms;
using Zalrevel.PCL.Common.Helpers;
using Permissions = Xamarin.Essentials.Permissions;

namespace QCPRClassroom.ViewModels
{
    public class OnboardingRenameManikinPageViewModel :
        ViewModelBase
    {
        #region Fields

        private bool _showActivatingManikin;
        private bool _showConnectAndRenumber;
        private bool _isScanningForManikins;
        private bool _isConnectedToManikin;
        private bool _showManikinConnectedPage;
        private string _currentNumberText;
        private bool _isDisposed;
        /// <summary>
        /// One discoverer serves the page's whole lifetime. ManikinDiscovered is attached when a
        /// scan starts and detached on the first hit or during cleanup.
        /// </summary>
        private readonly Discoverer _discoverer;
        /// <summary>
        /// _manikin and _renamer stay null until the first discovery. SaveAction reads
        /// _manikin.Number directly, so saving is meant to follow a discovery.
        /// </summary>
        private ManikinModel _manikin;
        private Renamer _renamer;
        private string _currentManikinNumberAsText;
        private int _selectedManikinNumber;
        private int _numberOfMankinsRenamed;
        private bool _isConnectButtonVisible;
        private bool _startPlayingCommand;
        private string _renumberedCompletedText;
        private bool _showManikinLabelPage;
        private readonly IPopupService _popupService;
        private bool _onboardingSelectNo;
        private bool _onboardingClassroomSetup;
        private bool _onboardingRename;
        private bool _onboardingFirmwareUpdate;
        private bool _onboardingIntroductionFirst;
        private bool _onboardingIntroductionSecond;
        private bool _isNextButtonEnabled;

        #endregion

        #region Public Properties

        /// <summary>
        /// Marks this page as the rename step and enables Next until a manikin is found.
        /// </summary>
        public OnboardingRenameManikinPageViewModel(INavigationService navigationService, IPageDialogService dialogService, IPopupService popupService, IAnalyticsService analyticsService) : base(navigationService, dialogService, analyticsService)
        {
            _popupService = popupService;
            _discoverer = new Discoverer();
            _pageIndex();
            IsNextButtonEnabled = true;
        }

        public override void OnNavigatedFrom(INavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);

            // Leaving the page stops any scan and releases the renamer, so the connection does not
            // outlive the page.
            StopScanningAndDisconnectDevice();
        }

        public override void OnSleep()
        {
            base.OnSleep();

            StopScanningAndDisconnectDevice();
        }

        /// <inheritdoc />
        public override void OnResume()
        {
            base.OnResume();
            // OnSleep has already disconnected, so the view goes back to the idle connect step
            // with scanning off.
            ShowAConnectAndRenumberPageAction();
        }

        #region Commands

        public DelegateCommand ShowActivatingManikinPageCommand
        {
            // Each read of a command property builds a new DelegateCommand around the same action.
            get { return new DelegateCommand(ShowActivatingManikinPageAction); }
        }

        public DelegateCommand ShowAConnectAndRenumberPageCommand
        {
            get { return new DelegateCommand(ShowAConnectAndRenumberPageAction); }
        }

        public DelegateCommand ShowLabelYourManikinPageCommand
        {
            get { return new DelegateCommand(ShowLabelYourManikinPageAction); }
        }

        private void ShowActivatingManikinPageAction()
        {
            ShowActivatingManikin = true;
            ShowConnectAndRenumber = false;

            ShowManikinLabelPage = false;
            ShowManikinConnectedPage = false;
        }

        /// <summary>
        /// Resets to the idle connect step: connect button shown, not connected, not scanning.
        /// SaveAction also returns here after the label page.
        /// </summary>
        private void ShowAConnectAndRenumberPageAction()
        {
            ShowActivatingManikin = false;
            ShowConnectAndRenumber = true;
            IsConnectedToManikin = false;
            IsConnectButtonVisible = true;

            ShowManikinLabelPage = false;
            ShowManikinConnectedPage = false;

            IsScanningForManikins = false;
        }

        private void ShowLabelYourManikinPageAction()
        {
            ShowActivatingManikin = false;
            ShowConnectAndRenumber = false;
            IsConnectedToManikin = false;
            IsConnectButtonVisible = false;
            ShowManikinConnectedPage = false;
            ShowManikinLabelPage = true;
        }

        public DelegateCommand ScanForManikinCommand
        {
            get { return new DelegateCommand(ScanForManikinAction); }
        }

        /// <summary>
        /// Puts the connect view into its scanning state and hides the connect button before
        /// discovery starts.
        /// </summary>
        private void ScanForManikinAction()
        {
            ShowConnectAndRenumber = true;
            IsScanningForManikins = true;

            IsConnectButtonVisible = false;
            StartScanningForManikins();
        }

        public DelegateCommand DecrementManikinNumberCommand
        {
            get { return new DelegateCommand(DecrementManikinNumberAction); }
        }

        private void DecrementManikinNumberAction()
        {
            // Clamps at the minimum: at or below it, the value is set back to the minimum and the
            // method returns without stepping.
            if (SelectedManikinNumber <= AppConstants.MinimumManikinNumber)
            {
                SelectedManikinNumber = AppConstants.MinimumManikinNumber;
                return;
            }

            SelectedManikinNumber--;

            NotifyPropertyChanged(nameof(SaveButtonText));
        }

        public DelegateCommand IncrementManikinNumberCommand
        {
            get { return new DelegateCommand(IncrementManikinNumberAction); }
        }

        private void IncrementManikinNumberAction()
        {
            // Clamps at the maximum the same way, so repeated taps at the top leave the number
            // unchanged.
            if (SelectedManikinNumber >= AppConstants.MaximumManikinNumber)
            {
                SelectedManikinNumber = AppConstants.MaximumManikinNumber;
                return;
            }

            SelectedManikinNumber++;

            NotifyPropertyChanged(nameof(SaveButtonText));
        }

        /// <summary>
        /// Every change also raises SaveButtonText, whose wording depends on whether the picked
        /// number matches the manikin's own.
        /// </summary>
        public int SelectedManikinNumber
        {
            get { return _selectedManikinNumber; }
            private set
            {
                SetProperty(ref _selectedManikinNumber, value);
                NotifyPropertyChanged(nameof(SaveButtonText));
            }
        }

        public bool IsNextButtonEnabled
        {
            get { return _isNextButtonEnabled; }
            set
            {
                SetProperty(ref _isNextButtonEnabled, value);
            }
        }
        #endregion

        #endregion
        #region Discover, connect and disconnect

        private void StartScanningForManikins()
        {
            // Returns early once disposed or without a discoverer, and leaves
            // IsScanningForManikins unchanged in that case.
            if (_discoverer == null || _isDisposed)
            {
                return;
            }



            // The handler is attached before StartScanning. It is removed again in
            // ManikinDiscovered and in StopScanningAndDisconnectDevice.
            _discoverer.ManikinDiscovered += ManikinDiscovered;
            IsScanningForManikins = true;
            _discoverer.StartScanning();
        }



        /// <summary>
        /// Runs for the first manikin found. Because the handler is async void, exceptions after
        /// the await are not passed to any caller.
        /// </summary>
        private async void ManikinDiscovered(object sender, ManikinModel manikin)
        {
            IsScanningForManikins = false;
            IsConnectedToManikin = true;
            // SetProperty only notifies on a change, so a flag that is already true is reset to
            // false first; assigning true then raises a fresh notification.
            if (StartPlayingCommand)
            {
                StartPlayingCommand = false;
            }

            // Next stays disabled from discovery until SaveAction finishes.
            IsNextButtonEnabled = false;
            StartPlayingCommand = true;

            // Stop Discovery when one device is discovered
            _discoverer.StopScanning();
            _discoverer.ManikinDiscovered -= ManikinDiscovered;
            DependencyService.Get<INotifier>().Notify();

            _manikin = manikin;
            _renamer = new Renamer(_manikin);
            _renamer.DeviceDisconnected += renamer_DeviceDisconnected;

            // The picker defaults to the manikin's current number; for example, a manikin
            // reporting "7" sets SelectedManikinNumber to 7.
            CurrentManikinNumber = _manikin.Number;
            if (UseCurrentNumberAsDefaultSelectedNumber())
            {
                // A number that is not digits leaves the picker where it was.
                if (int.TryParse(CurrentManikinNumber, out var number))
                {
                    SelectedManikinNumber = number;
                }
            }
            else if (NumberOfMankinsRenamed > 0)
            {
                SelectedManikinNumber += 1;
            }

            // The two-second pause keeps the earlier view up before the connected page replaces
            // it. CurrentNumberText is filled in only after the pause.
            await Task.Delay(2000);
            ShowActivatingManikin = false;
            ShowConnectAndRenumber = false;
            ShowManikinConnectedPage = true;

            CurrentNumberText = Localization.CurrentNumber + " " + CurrentManikinNumber;
            OnManikinDiscovered?.Invoke(this, null);

        }

        #endregion

        #region Renaming




        public DelegateCommand SaveCommand
        {
            get { return new DelegateCommand(async () => await SaveAction()); }
        }

        private async Task SaveAction()
        {
            // Compares text with the unpadded picked number. When they are equal, nothing is
            // written and the device is released at once.
            if (_manikin.Number != SelectedManikinNumber.ToString())
            {
                bool renameSuccess;
                try
                {
                    renameSuccess = await RenameDevice();
                }
                catch (Exception ex)
                {
                    // An exception from the first attempt is logged and the rename is tried once
                    // more with a new renamer. An exception from this second attempt counts as a failure.
                    Log.Error(ex.Message, ex, "RENAME_01", null);
                    // RenameDevice's finally has already disposed the first renamer, so a new one
                    // is created and the disconnect handler is moved onto it.
                    _renamer.DeviceDisconnected -= renamer_DeviceDisconnected;
                    _renamer = new Renamer(_manikin);
                    _renamer.DeviceDisconnected += renamer_DeviceDisconnected;
                    try
                    {
                        renameSuccess = await RenameDevice();
                    }
                    catch (Exception retryEx)
                    {
                        Log.Error(retryEx.Message, retryEx, "RENAME_01", null);
                        renameSuccess = false;
                    }
                }

                if (!renameSuccess)
                {
                    // The failure popup is started but not awaited, so the label page below is
                    // shown whether or not the rename succeeded.
                    _popupService.ShowPopupAsync(Localization.Yes, Localization.No, Localization.RenameFailedBody,
                        Localization.RenameFailedHeading);
                }
            }

            else
            {
                StopScanningAndDisconnectDevice();
            }


            // Shown on the label page through RenumberedCompletedText, which adds the localized
            // prefix.
            RenumberedCompletedText = SelectedManikinNumber.ToString();
            IsNextButtonEnabled = true;


            // The label page stays up for five seconds, then the view goes back to the connect
            // step, ready for the next manikin.
            ShowLabelYourManikinPageAction();
            await Task.Delay(5000);
            ShowAConnectAndRenumberPageAction();
        }

        /// <summary>
        /// Returns true, so ManikinDiscovered takes the manikin's own number as the default pick.
        /// </summary>
        private bool UseCurrentNumberAsDefaultSelectedNumber()
        {
            return true;
        }


        /// <summary>
        /// KeepCurrentNumber when the manikin's number parses and equals the pick (for example "07"
        /// and 7). Otherwise, or before any manikin is found, Save.
        /// </summary>
        public string RenameManikinButtonText
        {
            get
            {
                if (_manikin == null)
                    return Localization.Save;

                return int.TryParse(_manikin.Number, out var number) && number == SelectedManikinNumber
                    ? Localization.KeepCurrentNumber
                    : Localization.Save;
            }
        }

        /// <summary>
        /// Writes ManikinNumberText to the manikin. A timeout counts as failure, while other
        /// exceptions reach the caller. The renamer is disposed after every attempt, and each
        /// success adds one to NumberOfMankinsRenamed.
        /// </summary>
        public async Task<bool> RenameDevice()
        {
            if (!CanRenameDevice)
                return false;

            bool success;
            try
            {
                success = await _renamer.Rename(ManikinNumberText);
            }
            catch (TimeoutException)
            {
                success = false;
            }
            finally
            {
                _renamer?.Dispose();
            }

            if (success)
            {
                NumberOfMankinsRenamed++;
            }

            return success;
        }

        public bool CanRenameDevice
        {
            get { return _manikin != null; }
        }

        #endregion

        #region Cleanup

        /// <summary>
        /// Can run repeatedly: removing a handler that is not attached has no effect. The renamer
        /// is disposed, but the field keeps its reference.
        /// </summary>
        public void StopScanningAndDisconnectDevice()
        {
            // Stop Discovery if it is on
            _discoverer.StopScanning();
            _discoverer.ManikinDiscovered -= ManikinDiscovered;


            if (_renamer != null)
            {
                _renamer.DeviceDisconnected -= renamer_DeviceDisconnected;
                _renamer?.Dispose();
            }

            IsConnectedToManikin = false;
        }

        public event EventHandler OnManikinDiscovered;

        /// <summary>
        /// Re-raises the renamer's disconnect as OnDeviceDisconnected, with this view model as the
        /// sender.
        /// </summary>
        private void renamer_DeviceDisconnected(object sender, EventArgs e)
        {
            OnDeviceDisconnected?.Invoke(this, e);
        }

        /// <summary>
        /// int.Parse throws on null or non-numeric text.
        /// </summary>
        public static int NumberStringToInt(string numberAsString)
        {
            return int.Parse(numberAsString);
        }

        public event EventHandler OnDeviceDisconnected;

        #endregion

        public override void OnAppearing()
        {
            base.OnAppearing();

            // Runtime permissions have to be checked before enabling bluetooth or scanning
            if (Device.RuntimePlatform == "Android")
            {
                PermissionHelper.CheckAndRequestPermissionAsync(new Permissions.LocationWhenInUse());
                DependencyService.Get<IBluetoothService>().EnableBluetooth();
            }

            // Every appearance starts over at the activating step, with the scanning and
            // connection flags cleared.
            ShowActivatingManikin = true;
            ShowConnectAndRenumber = false;
            IsScanningForManikins = false;
            ShowManikinLabelPage = false;
            IsConnectedToManikin = false;
            ShowManikinConnectedPage = false;
        }

        #region Properties


        public string CurrentNumberText
        {
            get { return _currentNumberText; }
            set
            {
                SetProperty(ref _currentNumberText, value);
            }
        }

        public bool ShowActivatingManikin
        {
            get { return _showActivatingManikin; }
            set
            {
                SetProperty(ref _showActivatingManikin, value);
            }
        }

        public bool StartPlayingCommand
        {
            get { return _startPlayingCommand; }
            set
            {
                SetProperty(ref _startPlayingCommand, value);
            }
        }

        public bool IsConnectButtonVisible
        {
            get { return _isConnectButtonVisible; }
            set
            {
                SetProperty(ref _isConnectButtonVisible, value);
            }
        }

        public int NumberOfMankinsRenamed
        {
            get { return _numberOfMankinsRenamed; }
            private set
            {
                SetProperty(ref _numberOfMankinsRenamed, value);
            }
        }

        public bool ShowManikinConnectedPage
        {
            get { return _showManikinConnectedPage; }
            set
            {
                SetProperty(ref _showManikinConnectedPage, value);
            }
        }

        public bool ShowManikinLabelPage
        {
            get { return _showManikinLabelPage; }
            set
            {
                SetProperty(ref _showManikinLabelPage, value);
            }
        }

        /// <summary>
        /// Two-digit form sent to the manikin: 5 becomes "05", and 12 stays "12".
        /// </summary>
        public string ManikinNumberText => SelectedManikinNumber.ToString().PadLeft(2, '0');


        public bool IsConnectedToManikin
        {
            get { return _isConnectedToManikin; }
            set
            {
                SetProperty(ref _isConnectedToManikin, value);
            }
        }

        /// <summary>
        /// Same rule as RenameManikinButtonText; refreshed whenever SelectedManikinNumber changes.
        /// </summary>
        public string SaveButtonText
        {
            get
            {
                if (_manikin == null)
                    return Localization.Save;

                return int.TryParse(_manikin.Number, out var number) && number == SelectedManikinNumber
                    ? Localization.KeepCurrentNumber
                    : Localization.Save;
            }
        }

        /// <summary>
        /// Text as the manikin reports it, set on discovery; CurrentNumberText shows it after a
        /// localized prefix.
        /// </summary>
        public string CurrentManikinNumber
        {
            get { return _currentManikinNumberAsText; }
            private set
            {
                SetProperty(ref _currentManikinNumberAsText, value);
            }
        }

        public bool ShowConnectAndRenumber
        {
            get { return _showConnectAndRenumber; }
            set
            {
                SetProperty(ref _showConnectAndRenumber, value);
            }
        }

        /// <summary>
        /// The getter always prepends the localized label, so a read returns more than was stored;
        /// storing "5" reads back as the label followed by " 5".
        /// </summary>
        public string RenumberedCompletedText
        {
            get { return Localization.LittleAnne + " " + _renumberedCompletedText; }
            set
            {
                SetProperty(ref _renumberedCompletedText, value);
            }
        }

        public bool IsScanningForManikins
        {
            get { return _isScanningForManikins; }
            set
            {
                SetProperty(ref _isScanningForManikins, value);
            }
        }

        public DelegateCommand BackCommand
        {
            get { return new DelegateCommand(async () => await NavigationService.GoBackAsync()); }
        }
        
        public DelegateCommand SkipCommand
        {
            get { return new DelegateCommand(async () => await SkipActionAsync()); }
        }
        /// <summary>
        /// Leaves onboarding only when the popup returns false. ShowOnBoarding is then cleared and
        /// the main page opened; any other result stays on this page.
        /// </summary>
        private async Task SkipActionAsync()
        {
            var result = await _popupService.ShowPopupAsync(Localization.Continue, Localization.Skip,
                Localization.OnboardingSkipMessage, Localization.OnboardingSkipHeader, true);
            if (result == false)
            {
                Settings.Settings.ShowOnBoarding = false;
                await NavigationService.NavigateAsync(NavigationConstants.GoToMainPageWithNavigationPage);
            }
        }

        public DelegateCommand NextCommand
        {
            get { return new DelegateCommand(async () => await NextActionAsync()); }
        }

        /// <summary>
        /// Moves on to the firmware update step of onboarding.
        /// </summary>
        private async Task NextActionAsync()
        {
            await NavigationService.NavigateAsync(NavigationConstants.OnboardingFirmwareUpdatePage);
        }
        /// <summary>
        /// Of the six step flags, only OnboardingRename is set, marking this page as the rename
        /// step.
        /// </summary>
        private void _pageIndex()
        {
            _onboardingSelectNo = false;
            _onboardingClassroomSetup = false;
            _onboardingRename = true;
            _onboardingFirmwareUpdate = false;
            _onboardingIntroductionFirst = false;
            _onboardingIntroductionSecond = false;
        }
        public bool OnboardingSelectNo
        {
            get { return _onboardingSelectNo; }
            set
            {
                SetProperty(ref _onboardingSelectNo, value);
            }
        }
        public bool OnboardingClassroomSetup
        {
            get { return _onboardingClassroomSetup; }
            set
            {
                SetProperty(ref _onboardingClassroomSetup, value);
            }
        }
        public bool OnboardingRename
        {
            get { return _onboardingRename; }
            set
            {
                SetProperty(ref _onboardingRename, value);
            }
        }
        public bool OnboardingFirmwareUpdate
        {
            get { return _onboardingFirmwareUpdate; }
            set
            {
                SetProperty(ref _onboardingFirmwareUpdate, value);
            }
        }
        public bool OnboardingIntroductionFirst
        {
            get { return _onboardingIntroductionFirst; }
            set
            {
                SetProperty(ref _onboardingIntroductionFirst, value);
            }
        }
        public bool OnboardingIntroductionSecond
        {
            get { return _onboardingIntroductionSecond; }
            set
            {
                SetProperty(ref _onboardingIntroductionSecond, value);
            }
        }

        #endregion // Properties
    }
}
