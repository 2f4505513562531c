/*
 * Base view model for screens that scan Bluetooth devices and show live feedback cells.
 * ClearAndStart swaps in a new DataManager from the resolver, moves the outdated-firmware handler
 * onto it, clears improvement hints and starts scanning. StartScanningAsync then runs a 300 ms
 * timer. Each tick refreshes FeedbackCells on the UI thread and announces it through CellsUpdated
 * and MessagingCenter. The DataManager is static, so all instances of every subclass share it, and
 * changing SessionType re-chooses its live feedback. Subclasses supply the observable adapter, the
 * session-count update and the firmware handler.
 */
using System;
using System.Collections.Generic;
using Zalrevel.PCL.Bluetooth.BLE;
using QCPR.AdvertisedData.Scoring;
using QCPR.AdvertisedData.Scoring.Context;
using QCPR.AdvertisedData.Scoring.Feedback;
using QCPRClassroom.Constants;
using QCPRClassroom.Helpers;
using QCPRClassroom.Interfaces;
using QCPRClassroom.Resolvers;
using QCPRClassroom.ViewModels.MainPage;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;
using Timer = System.Timers.Timer;
using System.Threading.Tasks;
using QCPR.Bluetooth;

namespace QCPRClassroom.ViewModels
{
    public abstract class AScanningViewModel : ViewModelExtended
    {
        protected readonly IAdapter _adapter;
        protected ObservableBLEAdapter _bleWrapper;
        /// <summary>
        /// Static, so ClearAndStart on any instance replaces the manager that every other instance
        /// also uses.
        /// </summary>
        protected static DataManager _newDataManager;
        protected readonly IDataManagerResolver _dataManagerResolver;
        protected readonly IDfuProvider _dfuProvider;
        protected readonly IPopupService _popupService;
        protected readonly ISettingsService _settingsService;
        /// <summary>
        /// Set only once the scan start has returned. Until then StopScanning returns at once, so
        /// it is safe to call before any start.
        /// </summary>
        private bool _startedScanning;
        protected readonly Timer _updateTimer;
        private const int ScreenUpdateInterval = 300;
        // The label of the default type: setting SessionType to it (compressions only) changes nothing.
        private string _sessionTypeLabelResolved = AccessabilityHelper.SessionTypeToHelpText(default(SessionType), true);
        private SessionType _sessionType;

        /// <summary>
        /// Called on each StartScanningAsync. The returned wrapper is disposed and cleared by
        /// StopScanning.
        /// </summary>
        protected abstract ObservableBLEAdapter GetObservableBleAdapter();
        protected abstract void UpdateCountOfSessions();
        protected abstract void NewDataManager_FoundManikinWithOutdatedFirmware(object sender, IFeedbackCellData e);

        public event EventHandler CellsUpdated;
        public event EventHandler SessionTypeSetEvent;

        /// <summary>
        /// The same list instance is filled by SetLiveFeedback and sent with every update message,
        /// so listeners see it change in place.
        /// </summary>
        public List<ClassroomFeedbackCell> FeedbackCells { get; } = new List<ClassroomFeedbackCell>();

        public AScanningViewModel(INavigationService navigationService, IPageDialogService dialogService,
         IAnalyticsService analyticsService, IPopupService popupService, ISettingsService settingsService, IDataManagerResolver dataManagerResolver, IDependencyService dependencyService,
                IGeolocationService geolocationService, ILearnerService learnerService) : base(navigationService, dialogService, analyticsService,
          popupService, geolocationService, learnerService)
        {
            _adapter = dependencyService.Get<IAdapterLocator>().Current();
            _dfuProvider = dependencyService.Get<IDfuProvider>();
            _popupService = popupService;
            _settingsService = settingsService;
            _dataManagerResolver = dataManagerResolver;
            _updateTimer = new Timer { Interval = ScreenUpdateInterval };
        }

        public string SessionTypeLabelResolved
        {
            get => _sessionTypeLabelResolved;
            set => SetProperty(ref _sessionTypeLabelResolved, value);
        }

        public SessionType SessionType
        {
            get => _sessionType;
            set
            {
                // SetProperty returns false for an unchanged value. Re-setting the current type
                // therefore raises no event and does not re-choose feedback.
                if (SetProperty(ref _sessionType, value))
                {
                    SessionTypeLabelResolved = AccessabilityHelper.SessionTypeToHelpText(_sessionType, true);
                    SessionTypeSetEvent?.Invoke(this, EventArgs.Empty);
                    // Before the first manager exists (MainPage's constructor), OnNavigatedTo's
                    // ClearAndStart creates it and chooses the live feedback.
                    if (_newDataManager == null)
                        return;
                    _newDataManager.ChooseLiveFeedback(SessionType, QCPRClassroom.Settings.Settings.ScoreThreshold);
                    NotifyUpdateCells();
                }
            }
        }

        protected async Task ClearAndStart()
        {
            try
            {
                // Unsubscribing from the old manager keeps it from reaching the handler and leaves
                // exactly one subscription, on the new manager.
                if (_newDataManager != null)
                    _newDataManager.FoundManikinWithOutdatedFirmware -= NewDataManager_FoundManikinWithOutdatedFirmware;
                _newDataManager = _dataManagerResolver.GetNew();
                // Runs after the swap, so the count is taken from the new manager.
                UpdateCountOfSessions();
                _newDataManager.FoundManikinWithOutdatedFirmware += NewDataManager_FoundManikinWithOutdatedFirmware;
                foreach (var cell in FeedbackCells)
                    cell.HintOfImprovement = null;

                // Awaited inside the try, so failures while starting the scan are caught too and
                // reported with code ER608111.
                await StartScanningAsync();
            }
            catch (Exception e)
            {
                LogErrorAndShowDialog("There was a problem starting the session", "ER608111", e);
            }
        }

        protected async Task StartScanningAsync()
        {
            // Stopping and detaching before reattaching means repeated calls leave one Elapsed
            // handler and a freshly restarted timer.
            _adapter.StopScanningForDevices();
            _updateTimer.Stop();
            _updateTimer.Elapsed -= TimerUpdateElapsed;
            _updateTimer.Elapsed += TimerUpdateElapsed;
            _updateTimer.Start();
            _bleWrapper = GetObservableBleAdapter();
            await _adapter.StartScanningForDevices(false);
            _startedScanning = true;
        }

        protected void StopScanning()
        {
            if (!_startedScanning)
                return;
            _updateTimer.Stop();
            _updateTimer.Elapsed -= TimerUpdateElapsed;
            _adapter.StopScanningForDevices();
            _bleWrapper.Dispose();
            _bleWrapper = null;
            _startedScanning = false;
        }

        /// <summary>
        /// System.Timers raises Elapsed on a thread-pool thread, so the refresh and its events are
        /// posted to the UI thread.
        /// </summary>
        private void TimerUpdateElapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            Device.BeginInvokeOnMainThread(NotifyUpdateCells);
        }

        /// <summary>
        /// Driven by the timer and by SessionType changes. It fills the cells using the newest
        /// firmware version and the debug flag, then notifies listeners. Any exception is logged
        /// and shown under code ER6082514.
        /// </summary>
        protected void NotifyUpdateCells()
        {
            try
            {
                _newDataManager.SetLiveFeedback(FeedbackCells, _dfuProvider.LatestFirmwareVersion(), _settingsService.IsDebugMode);
                CellsUpdated?.Invoke(this, EventArgs.Empty);
                // Sender type is inferred as AScanningViewModel and the argument type as
                // List<ClassroomFeedbackCell>. Subscribers must use those exact types with
                // "FeedbackCellsUpdated" to receive it.
                MessagingCenter.Send(this, "FeedbackCellsUpdated", FeedbackCells);
            }
            catch (Exception e)
            {
                LogErrorAndShowDialog("Timer error", "ER6082514", e);
            }
        }
    }
}
