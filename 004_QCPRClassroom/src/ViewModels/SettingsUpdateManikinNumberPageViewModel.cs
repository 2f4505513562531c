/*
 * Runs a step-by-step renumbering flow for one manikin: an activation step, a connect step that
 * scans, a connected step where the user picks a number, and a label step after a successful
 * rename. Boolean properties select the step the view shows, and each Show action sets the group
 * of flags for its step. The first suitable manikin discovered stops the scan, gets its own
 * Renamer and sets the selected number. Save either renames through that Renamer or only
 * disconnects, and then returns to the connect step. Leaving the page or sleeping stops the scan
 * and disposes the Renamer.
 */
using System;
using System.Timers;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Zalrevel.PCL.Common.Helpers;
using QCPRClassroom.Interfaces;
using QCPRClassroom.Models;
using QCPRClassroom.Utils;
using System.Threading.Tasks;
using Zalrevel.Accessibility.Services;
using Prism.Mvvm;
using Xamarin.Forms;
using QCPRClassroom.Language;
using QCPRClassroom.Constants;

namespace QCPRClassroom.ViewModels
{
    public class SettingsUpdateManikinNumberPageViewModel : ViewModelBase
    {
        bool _showActivatingManikin;
        bool _showConnectAndRenumber;
        bool _isScanningForManikins;
	    bool _isConnectedToManikin;
        bool _showManikinConnectedPage;
        string _currentNumberText;

        private bool _isDisposed;
        /// <summary>
        /// Created once per view model. Scans start and stop on it repeatedly, and the discovered
        /// handler is attached for each scan.
        /// </summary>
        private readonly Discoverer _discoverer;
        ManikinModel _manikin;
        /// <summary>
        /// Replaced for each discovered manikin and for a rename retry. It is disposed after every
        /// rename attempt and on disconnect.
        /// </summary>
        private Renamer _renamer;
        private string _currentManikinNumberAsText;
        private int _selectedManikinNumber;
        /// <summary>
        /// Counts successful renames for the life of this view model. Only RenameDevice increments
        /// it.
        /// </summary>
        private int _numberOfMankinsRenamed;
        private bool _isConnectButtonVisible;
        private bool _startPlayingCommand;
        private string _renumberedCompletedText;
        bool _showManikinLabelPage;
        readonly IPopupService _popupService;

        public SettingsUpdateManikinNumberPageViewModel(INavigationService navigationService, 
            IPageDialogService dialogService, 
            IPopupService popupService, 
            IAnalyticsService analyticsService) 
            : base(navigationService, dialogService, analyticsService)
        {
            _popupService = popupService;
            _discoverer = new Discoverer();
        }

        public DelegateCommand BackCommand
        {
            get
            {
                return new DelegateCommand(async () =>
                {
                    await NavigationService.GoBackAsync();
                });
            }
        }

        public override void OnNavigatedFrom(INavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
            StopScanningAndDisconnectDevice();
        }

        public override void OnSleep()
        {
            base.OnSleep();
            StopScanningAndDisconnectDevice();
        }

        public override void OnResume()
        {
            base.OnResume();
            // After a resume the flow restarts at the connect step, because sleeping stopped the
            // scan and dropped the renamer.
            ShowAConnectAndRenumberPageAction();
        }

        public DelegateCommand ShowActivatingManikinPageCommand
        {
            get
            {
                return new DelegateCommand(ShowActivatingManikinPageAction);
            }
        }
        
		private void ShowActivatingManikinPageAction()
        {
            ShowActivatingManikin = true;
            ShowConnectAndRenumber = false;
            ShowManikinLabelPage = false;
            ShowManikinConnectedPage = false;
        }

        public DelegateCommand ShowAConnectAndRenumberPageCommand
        {
            get
            {
                return new DelegateCommand(ShowAConnectAndRenumberPageAction);
            }
        }

        /// <summary>
        /// Resets to the connect step with the connect button shown and the scanning flag cleared.
        /// It does not stop a scan or disconnect on its own.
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

        public DelegateCommand ShowLabelYourManikinPageCommand
        {
            get
            {
                return new DelegateCommand(ShowLabelYourManikinPageAction);
            }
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
            get
            {
                return new DelegateCommand(ScanForManikinAction);
            }
        }

        /// <summary>
        /// Keeps the connect step shown and hides the connect button while the scan runs.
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
            get
            {
                return new DelegateCommand(DecrementManikinNumberAction);
            }
        }

        private void DecrementManikinNumberAction()
        {
            // Clamps at the lower bound instead of stepping below it. The setter notifies as
            // usual.
            if (SelectedManikinNumber <= AppConstants.MinimumManikinNumber)
            {
                SelectedManikinNumber = AppConstants.MinimumManikinNumber;
                return;
            }
            SelectedManikinNumber -= 1;
            this.NotifyPropertyChanged(
                () => SaveButtonText);
        }


        public DelegateCommand IncrementManikinNumberCommand
        {
            get
            {
                return new DelegateCommand(IncrementManikinNumberAction);
            }
        }

        private void IncrementManikinNumberAction()
        {
            if (SelectedManikinNumber >= AppConstants.MaximumManikinNumber)
            {
                SelectedManikinNumber = AppConstants.MaximumManikinNumber;
                return;
            }
            SelectedManikinNumber += 1;
            this.NotifyPropertyChanged(
                () => SaveButtonText);
        }


        /// <summary>
        /// Setting it also notifies SaveButtonText, whose text depends on whether the selection
        /// equals the manikin's number.
        /// </summary>
        public int SelectedManikinNumber
        {
            get
            {
                return _selectedManikinNumber;
            }
            private set
            {
                SetProperty(ref _selectedManikinNumber, value);
                this.NotifyPropertyChanged(
                    () => SaveButtonText);
            }
        }

        private void StartScanningForManikins()
        {
            // Does not start a scan when there is no discoverer or the view model is marked
            // disposed.
            if (_discoverer == null || _isDisposed)
            {
                return;
            }

            // The handler is attached here and detached in ManikinDiscovered and in
            // StopScanningAndDisconnectDevice.
            _discoverer.ManikinDiscovered += ManikinDiscovered;

            IsScanningForManikins = true;

            _discoverer.StartScanning();
        }

        /// <summary>
        /// Takes the first manikin that passes the filters. It stops the scan, creates a Renamer,
        /// sets the selected number, and after a two-second pause switches to the connected step.
        /// </summary>
        private async void ManikinDiscovered(object sender, ManikinModel manikin)
        {
            int n;
            var parse = int.TryParse(manikin.Number, out n);
            // Skips manikins whose number is not an integer, unless they report as a little
            // manikin. For example, "07" parses to 7 and passes, while a non-numeric number passes
            // only for that type.
            if (!parse && !manikin.Device.ManufacturerData.IsLittleManikin)
            {
                return;
            }
            // Little baby manikins are always skipped, even with a numeric number.
            if (manikin.Device.ManufacturerData.IsLittleBaby)
            {
                return;
            }

            IsScanningForManikins = false;

            IsConnectedToManikin = true;
            // Setting false and then true makes the property change fire even when it was already
            // true, so bound triggers run again for each discovered manikin.
            if (StartPlayingCommand == true)
            {
                StartPlayingCommand = false;
            }
            StartPlayingCommand = true;

            // The scan stops and the handler is detached, so a later discovery cannot replace this
            // manikin.
            _discoverer.StopScanning();
            _discoverer.ManikinDiscovered -= ManikinDiscovered;

            DependencyService.Get<INotifier>().Notify();
            
            _manikin = manikin;
            _renamer = new Renamer(_manikin);
            _renamer.DeviceDisconnected += renamer_DeviceDisconnected;

            CurrentManikinNumber = _manikin.Number;

            // Always true, so the selection starts at the manikin's current number when that
            // number is numeric.
            if (UseCurrentNumberAsDefaultSelectedNumber())
            {
                // For example, a current number "07" selects 7. A non-numeric number leaves the
                // previous selection unchanged.
                if (int.TryParse(CurrentManikinNumber, out n))
                {
                    SelectedManikinNumber = n;
                }
            }
            else if (NumberOfMankinsRenamed > 0)
            {
                SelectedManikinNumber += 1;
            }

            // The current step stays on screen for two seconds before the connected step replaces
            // it.
            await Task.Delay(2000);
            ShowActivatingManikin = false;
            ShowConnectAndRenumber = false;
            ShowManikinConnectedPage = true;

            CurrentNumberText = Localization.CurrentNumber + " " + CurrentManikinNumber;
            
            // Raised only after the view has switched to the connected step and the current-number
            // text is set.
            OnManikinDiscovered?.Invoke(this, null);
        }

        public DelegateCommand SaveCommand
        {

            get
            {
                return AsyncCommandFactory.Create(SaveAction);
            }
        }

        /// <summary>
        /// At most two rename attempts are made. The first exception gets a fresh Renamer and one
        /// retry, and a second exception counts as failure.
        /// </summary>
        private async Task SaveAction()
        {
            // If the entered number is different from current -> rename the device to the entered number.
            if (_manikin.Number != SelectedManikinNumber.ToString()) 
            {
                bool renameSuccess;
                try
                {
                    renameSuccess = await RenameDevice();
                }
                catch (Exception ex)
                {
                    Log.Error(ex.Message, ex, "RENAME_02");
                    // RenameDevice disposes the renamer in its finally block, so the retry uses a
                    // new renamer.
                    _renamer.DeviceDisconnected -= renamer_DeviceDisconnected;
                    _renamer = new Renamer(_manikin);
                    _renamer.DeviceDisconnected += renamer_DeviceDisconnected;
                    try
                    {
                        renameSuccess = await RenameDevice();
                    }
                    catch (Exception retryEx)
                    {
                        Log.Error(retryEx.Message, retryEx, "RENAME_02");
                        renameSuccess = false;
                    }
                }
                // On failure a popup is shown and the flow still returns to the connect step. The
                // renamer used by the attempt is already disposed.
                if (!renameSuccess)
                {
                    _popupService.ShowPopupAsync(
                        Language.Localization.Ok,
                        Language.Localization.No,
                        Language.Localization.RenameFailedBody, 
                       Language.Localization.RenameFailedHeading, false);
                } else {
                    // On success the label step shows the new number for five seconds before the
                    // flow resets.
                    RenumberedCompletedText = SelectedManikinNumber.ToString();
                    ShowLabelYourManikinPageAction();
                    await Task.Delay(5000);
                }
            }
            // Else just stop scanning and disconnect the device.
            else 
            {
                StopScanningAndDisconnectDevice();
            }

            // Runs for every outcome, so Save always ends on the connect step.
            ShowAConnectAndRenumberPageAction();
        }

        private bool UseCurrentNumberAsDefaultSelectedNumber()
        {
            return true;
        }

        /// <summary>
        /// Gives the keep-current text when the manikin's number parses to the selected value, and
        /// the save text otherwise.
        /// </summary>
        public string RenameManikinButtonText
        {
            get
            {
                if (_manikin == null)
                {
                    return Localization.Save;
                }

                if( int.Parse(_manikin.Number) == SelectedManikinNumber)
                {
                    return Localization.KeepCurrentNumber;
                }

                return Localization.Save;
            }
        }

        /// <summary>
        /// Renames the device to the entered number and returns if success or not.
        /// </summary>
        /// <returns><c>true</c>, if device was renamed successfully, <c>false</c> otherwise.</returns>
        public async Task<bool> RenameDevice()
        {
            // Returns false when no manikin has been discovered, because there is then no Renamer
            // to use.
            if (!CanRenameDevice)
            {
                return false;
            }

            bool result;
            try
            {
                // Sends the selection padded to two digits, so 5 is sent as "05".
                result = await _renamer.Rename(ManikinNumberText);
            }
            catch (TimeoutException)
            {
                // A timeout counts as failure. Other exceptions reach the caller after the finally
                // block has run.
                result = false;
            }
            finally
            {
                // The renamer is disposed after every attempt, whether it worked or not, so any
                // further rename needs a new Renamer.
                _renamer?.Dispose();
            }

            if (result)
            {
                NumberOfMankinsRenamed++;
            }

            return result;
        }

        public bool CanRenameDevice
        {
            get { return _manikin != null; }
        }

        public event EventHandler OnManikinDiscovered;
        /// <summary>
        /// Detaches the discovered handler and the renamer's disconnect handler before disposing
        /// the renamer, so neither handler keeps receiving events. The field still refers to the
        /// disposed renamer afterwards.
        /// </summary>
        public void StopScanningAndDisconnectDevice()
        {
            _discoverer.StopScanning();
            _discoverer.ManikinDiscovered -= ManikinDiscovered;
            if (_renamer != null)
            {
                _renamer.DeviceDisconnected -= renamer_DeviceDisconnected;
                _renamer?.Dispose();
            }

            IsConnectedToManikin = false;
        }

        /// <summary>
        /// Passes the renamer's disconnect on to listeners, with this view model as the sender.
        /// </summary>
        void renamer_DeviceDisconnected(object sender, EventArgs e)
        {
            OnDeviceDisconnected?.Invoke(this, e);
        }

        public static int NumberStringToInt(string numberAsString)
        {
            return int.Parse(numberAsString);
        }
        public event EventHandler OnDeviceDisconnected;

        /// <summary>
        /// Each appearance starts at the activation step with every other step flag cleared.
        /// </summary>
        public override void OnAppearing()
        {
            base.OnAppearing();
            ShowActivatingManikin = true;
            ShowConnectAndRenumber = false;
            IsScanningForManikins = false;
            ShowManikinLabelPage = false;
            IsConnectedToManikin = false;
            ShowManikinConnectedPage = false;
        }

        public string CurrentNumberText
        {
            get { return _currentNumberText; }
            set { SetProperty(ref _currentNumberText, value); }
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
        /// Two-digit form sent to the manikin: 3 becomes "03" and 12 stays "12". Numbers with more
        /// than two digits are left as they are.
        /// </summary>
        public string ManikinNumberText
        {
            get { return SelectedManikinNumber.ToString().PadLeft(2, '0'); }
        }
 
        public bool IsConnectedToManikin
        {
            get { return _isConnectedToManikin; }
            set { SetProperty(ref _isConnectedToManikin, value); }
        }

        /// <summary>
        /// Uses TryParse, so a non-numeric manikin number gives the save text instead of throwing.
        /// </summary>
        public string SaveButtonText
        {
            get
            {
                if (_manikin == null)
                {
                    return Localization.Save;
                }

                int number;
                if (int.TryParse(_manikin.Number, out number) && number == SelectedManikinNumber)
                {
                    return Localization.KeepCurrentNumber;
                }

                return Localization.Save;
            }
        }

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
        /// Prefixes the stored number with the localized manikin label. For example, a selection of
        /// 7 gives the label followed by " 7".
        /// </summary>
        public string RenumberedCompletedText
        {
            get 
            { 
                return Localization.LittleAnne + " " + _renumberedCompletedText; 
            }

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
    }
}
