/*
 * Runs the main classroom screen, where sessions of the selected type are started and ended
 * against the data manager inherited from the scanning base class. It keeps per-group session
 * counts and lays out a grid of feedback cells numbered from 01 or from 43. Page lifecycle hooks
 * subscribe and unsubscribe events, start and stop scanning and the simulator, and react to
 * parameters passed back from the end-session and end-class pages. Ending a session or a class
 * summarizes the data manager, stores the summary locally keyed by session id, and uploads it. A
 * ten-minute background timer resends stored sets that have no synchronized date, skipping the run
 * while the shared SynchronizationStatuses flags show an upload already under way.
 */
using QCPR.AdvertisedData.Scoring.Context;
using QCPR.AdvertisedData.Scoring.Feedback;
using QCPR.AdvertisedData.Scoring.Records;
using QCPR.AdvertisedData.Scoring.Records.Dtos;
using QCPRClassroom.Constants;
using QCPRClassroom.Interfaces;
using QCPRClassroom.Language;
using QCPRClassroom.Models;
using QCPRClassroom.Resolvers;
using QCPRClassroom.Services;
using QCPRClassroom.Settings;
using QCPRClassroom.Utils;
using FFImageLoading;
using Zalrevel.Accessibility.Enums;
using Zalrevel.Accessibility.Services;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Input;
using DLToolkit.Forms.Controls;
using Zalrevel.PCL.Common.Helpers;
using Plugin.Settings.Abstractions;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using QCPRClassroom.CameraAlgorithm;
using Xamarin.Forms;
using QCPRClassroom.ViewModels.MainPage;

namespace QCPRClassroom.ViewModels
{
    /// <summary>
    /// SessionType, FeedbackCells, _newDataManager, _adapter, _popupService, _settingsService and
    /// SessionTypeSetEvent are not declared here and come from AScanningViewModel; most methods
    /// below read or drive them.
    /// </summary>
    public class MainPageViewModel : AScanningViewModel
    {
        public DelegateCommand<object> MenuNavigationCommand { get; private set; }
        public DelegateCommand<SessionType?> ChangeSessionTypeCommand { get; private set; }
        public DelegateCommand StartSessionCommand { get; private set; }
        public DelegateCommand EndSessionCommand { get; private set; }
        public DelegateCommand EndClassCommand { get; private set; }
        public ICommand HideVentilationActivationMessage { get; }
        public DelegateCommand YesUpdateFirmwareCommand { get; private set; }
        public DelegateCommand NavigateToRaceCommand { get; private set; }
        public ICommand ToggleGroupCommand { get; }

        public event EventHandler ManikinWithOldFirmwareConnected;
        public event EventHandler<FeedbackCellDataUpdatedArgs> FeedbackCellDataUpdated;

        public event EventHandler ApplyGridSettings;

        public event EventHandler HideFirmwareUpdateToast;

        private const int ScreenUpdateInterval = 300; //(in ms - something between 0.2 and 2 seconds probably suits most)
        /// <summary>
        /// 600000 ms is ten minutes between background resend attempts.
        /// </summary>
        private const double BackgroundTimerInterval = 600000;

        private IExternalOpener _externalOpener;

        private int _numberOfCompressionSessionsPerformed;
        private int _numberOfVentilationSessionsPerformed;
        private int _numberOf302SessionsPerformed;
        /// <summary>
        /// Set only when the outdated-firmware event is first raised and never cleared in this
        /// class, so that event fires at most once per view model instance.
        /// </summary>
        private bool _hasShownFirmwareUpdateToast;

        private bool _canSwipeToRace;
        public bool CanSwipeToRace
        {
            get => _canSwipeToRace;
            private set => SetProperty(ref _canSwipeToRace, value);
        }

        private readonly PrivacyPolicyService _privacyPolicyService;
        private SessionType _sessionType;
        private bool _isSessionRunning;
        private bool _canEndClass;
        private Stopwatch _stopWatch;
        private Timer _timer;
        private readonly Timer _backgroundTimer;

        private IStorageManager _storageManager;
        private IDataUploader _dataUploader;
        private SynchronizationStatuses _synchronizationStatuses;
        private IRestRequestUrlResolver _restRequestUrlResolver;
        private IApiService _apiService;

        private IGeolocationService _geolocationService;

        private readonly IAnalyticsService _analyticsService;
        private SelectedGroupService _selectedGroupService;
        private IOrganizationService _organizationService;

        private IAccessibilityService _accessibilityService;
        private IFontSizeSubscriber _fontSizeSubscriber;
        /// <summary>
        /// Grid size remembered before a large font scale forced the 20-cell grid; 0 means there is
        /// nothing to restore.
        /// </summary>
        private int _previousSizeSelected;
        private string _endClassButtonText;
        private bool _isVoiceOverRunnning;
        private bool _isLandscapeMode;

        public int NumberOfCompressionSessionsPerformed
        {
            get => _numberOfCompressionSessionsPerformed;
            private set => SetProperty(ref _numberOfCompressionSessionsPerformed, value);
        }

        public int NumberOfVentilationSessionsPerformed
        {
            get => _numberOfVentilationSessionsPerformed;
            private set => SetProperty(ref _numberOfVentilationSessionsPerformed, value);
        }

        public int NumberOf302SessionsPerformed
        {
            get => _numberOf302SessionsPerformed;
            private set => SetProperty(ref _numberOf302SessionsPerformed, value);
        }

        /// <summary>
        /// Most dependencies are injected, but the accessibility and font-size services are fetched
        /// from the Xamarin DependencyService, so a platform implementation must be registered or
        /// the calls on them below fail.
        /// </summary>
        public MainPageViewModel(
            INavigationService navigationService,
            IDependencyService dependencyService,
            IRestRequestUrlResolver restRequestResolver,
            SynchronizationStatuses status,
            IExternalOpener externalOpener,
            IStorageManager storageManager,
            IDataUploader dataUploader,
            IPageDialogService dialogService,
            IPopupService popupService,
            PrivacyPolicyService privacyPolicyService,
            IAnalyticsService analyticsService,
            ISettingsService settingsService,
            ApiService apiService,
            IGeolocationService geolocationService,
            IDataManagerResolver dataManagerResolver,
            SelectedGroupService selectedGroupService,
            IOrganizationService organizationService,
            ILearnerService learnerService)
            : base(navigationService, dialogService, analyticsService, popupService, settingsService, dataManagerResolver, dependencyService, geolocationService, learnerService)
        {
            SelectedGroupService = selectedGroupService;

            _privacyPolicyService = privacyPolicyService;
            _analyticsService = analyticsService;
            _geolocationService = geolocationService;
            _storageManager = storageManager;
            _dataUploader = dataUploader;
            _synchronizationStatuses = status;
            _restRequestUrlResolver = restRequestResolver;
            _apiService = apiService;
            _externalOpener = externalOpener;
            _organizationService = organizationService;

            _accessibilityService = DependencyService.Get<IAccessibilityService>();
            _fontSizeSubscriber = DependencyService.Get<IFontSizeSubscriber>();

            IsVoiceOverRunning = _accessibilityService.IsVoiceOverRunning;

            MenuNavigationCommand = AsyncCommandFactory.Create<object>(MenuNavigationAsync);
            // ObservesProperty re-evaluates CanChangeSessionType whenever IsSessionRunning
            // changes, so the session type buttons disable while a session runs.
            ChangeSessionTypeCommand = new DelegateCommand<SessionType?>(ChangeSessionType, CanChangeSessionType)
                .ObservesProperty(() => IsSessionRunning);
            StartSessionCommand = new DelegateCommand(StartSession, () => !IsSessionRunning);
            EndClassCommand = AsyncCommandFactory.Create(EndClassAsync, () => CanEndClass);
            EndSessionCommand = AsyncCommandFactory.Create(EndSessionAsync, () => IsSessionRunning);
            HideVentilationActivationMessage = new Command(EnsureVentilationActivationMessageHidden);
            YesUpdateFirmwareCommand = AsyncCommandFactory.Create(YesUpdateFirmwareAsync);
            NavigateToRaceCommand = AsyncCommandFactory.Create(NavigateToRaceAsync);
            ToggleGroupCommand = new DelegateCommand(() =>
            {
                _selectedGroupService.ToggleSelectedGroup();
            }, () => !IsSessionRunning);

            // Ticks every 100 ms only between StartSession and EndSessionAsync, raising a
            // SessionDuration change so the bound elapsed time refreshes ten times a second.
            _timer = new Timer();
            _timer.Interval = 100;
            _timer.Elapsed += OnTimedEvent;

            // Elapses every ten minutes and calls SaveIfNotAlreadyInProgess;
            // SaveClassToStorageTask stops it while a class is being saved.
            _backgroundTimer = new Timer(BackgroundTimerInterval);
            _backgroundTimer.Elapsed += BackgroundTimerElapsed;

            _stopWatch = new Stopwatch();

            // When the app was opened from the course delivery platform, the end button returns
            // there instead of ending the class.
            EndClassButtonText = Settings.Settings.OriginatesFromCourseDeliveryPlatform ? Localization.GoBackToHeartsaver : Localization.EndClass;

            // Important, this happens at the last row, so everything else is initialized at
            // the property set!
            SessionType = SessionType.CompressionSession;
        }

        /// <summary>
        /// Derived from the session flag; the IsSessionRunning setter raises its change
        /// notification.
        /// </summary>
        public bool LeftMenuEnabled => !_isSessionRunning;

        public QCPRClassroom.Services.SelectedGroupService SelectedGroupService
        {
            get => _selectedGroupService;
            private set => SetProperty(ref _selectedGroupService, value);
        }

        /// <summary>
        /// Setting the group also recounts the finished sessions for that group and refreshes the
        /// "Group X" label.
        /// </summary>
        public string SelectedGroup
        {
            get => SelectedGroupService.SelectedGroup;
            set
            {
                SelectedGroupService.SelectedGroup = value;
                UpdateCountOfSessions();
                NotifyPropertyChanged(nameof(GroupText));
            }
        }

        /// <summary>
        /// SessionDuration, CanEndClass and LeftMenuEnabled all derive from this flag, so each of
        /// them is renotified on every change.
        /// </summary>
        public bool IsSessionRunning {
            get => _isSessionRunning;
            private set {
                SetProperty(ref _isSessionRunning, value);
                NotifyPropertyChanged("SessionDuration");
                NotifyPropertyChanged("CanEndClass");
                NotifyPropertyChanged(nameof(LeftMenuEnabled));
            } 
        }
        public TimeSpan SessionDuration => _stopWatch.Elapsed;

        public bool CanEndClass {
            // && binds tighter than ||, so this is true after a session has finished with none
            // running, or always when opened from the course delivery platform. Example:
            // _canEndClass true and a session running gives false unless the platform flag is set.
            get => _canEndClass && !_isSessionRunning || Settings.Settings.OriginatesFromCourseDeliveryPlatform; 
            private set => SetProperty(ref _canEndClass, value); 
        }

        public string EndClassButtonText
        {
            get => _endClassButtonText;
            private set => SetProperty(ref _endClassButtonText, value);
        }

        public bool IsVoiceOverRunning
        {
            get => _isVoiceOverRunnning;
            private set => SetProperty(ref _isVoiceOverRunnning, value);
        }

        public bool IsLandscapeMode
        {
            get => _isLandscapeMode;
            private set => SetProperty(ref _isLandscapeMode, value);
        }

        /// <summary>
        /// Assigns only on a real change, so a repeated orientation report raises no property
        /// change.
        /// </summary>
        public void SetLandscapeMode(bool isLandscape)
        {
            if (IsLandscapeMode != isLandscape)
            {
                IsLandscapeMode = isLandscape;
            }
        }

        /// <summary>
        /// Persists the screen reader state to settings and mirrors it into the bound property,
        /// only when it differs from the stored value.
        /// </summary>
        private void ChangeSettingVoiceOverStatus(object sender, bool voiceOverIsRunning)
        {
            if (Settings.Settings.IsVoiceOverRunning != voiceOverIsRunning)
            {
                Settings.Settings.IsVoiceOverRunning = voiceOverIsRunning;
                
                IsVoiceOverRunning = voiceOverIsRunning;
            }
        }

        private readonly MainPageViewModelSimulator _simulator = new MainPageViewModelSimulator();

        /// <summary>
        /// Handlers are removed before being added so that repeated appearances leave exactly one
        /// subscription each.
        /// </summary>
        public override void OnAppearing()
        {
            base.OnAppearing();

            _accessibilityService.VoiceOverStatusChanged -= ChangeSettingVoiceOverStatus;
            _accessibilityService.VoiceOverStatusChanged += ChangeSettingVoiceOverStatus;

            _fontSizeSubscriber.FontSizeChanged -= FontSizeHasChanged;
            _fontSizeSubscriber.FontSizeChanged += FontSizeHasChanged;

            SessionTypeSetEvent -= ThrowEnsureActivationMessageShown;
            SessionTypeSetEvent += ThrowEnsureActivationMessageShown;

            // The grid is resized for font scale only when no session is running and no finished
            // class is pending, so cells holding live or unreported data are not regrouped
            // mid-class.
            if (!IsSessionRunning && !CanEndClass)
                CheckFontSizeAndSetGridSize();
            
            ResetGridCells();

            // These tasks are started without being awaited, so they run alongside the rest of
            // OnAppearing.
            StartSimulatorAsync();
            StartScanningAsync();
            GetLocationAsync();
            UpdateCloudButtonEnabled();
            SaveIfNotAlreadyInProgess();
            StartBackgroundTimer();

            
            // A launch from the course delivery platform dictates the session type; setting
            // SessionType also raises SessionTypeSetEvent, which may show the ventilation
            // reminder.
            if (Settings.Settings.OriginatesFromCourseDeliveryPlatform)
            {
                SessionType = Settings.Settings.OriginatesFromCourseDeliverySessionType;
            }

            // The platform can ask for the running session to be ended as soon as the page
            // appears.
            if (Settings.Settings.EndSessionFromCourseDelivery)
            {
                EndSessionAsync();
            }

            // Tapping the duplicate-manikins warning asks for confirmation and, on yes, opens the
            // page for renumbering manikins; the subscription is removed in OnDisappearing.
            MessagingCenter.Subscribe<object>(this, "DuplicateManikinsTapped", async (sender) =>
            {
                var isOk = await _popupService.ShowPopupAsync(Localization.Yes, Localization.No, Localization.DuplicateManikinsContent, Localization.DuplicateManikinNamesHeader);
                if (isOk)
                {
                    await NavigationService.NavigateAsync("SettingsUpdateManikinNumberPage");
                }
            });
        }

        /// <summary>
        /// Passes this page's FeedbackCells so the adapter updates the same cells the grid shows.
        /// </summary>
        protected override ObservableBLEAdapter GetObservableBleAdapter()
        {
            return ObservableBLEAdapter.GetDefault(_adapter, AScanningViewModel._newDataManager, FeedbackCells);
        }

        /// <summary>
        /// Bridges the SessionTypeSetEvent handler signature to the async reminder method.
        /// </summary>
        private void ThrowEnsureActivationMessageShown(object sender, EventArgs e)
        {
            EnsureActivationMessageShownInVentilationMode();
        }

        /// <summary>
        /// Resetting _previousSizeSelected to 0 means a grid forced to 20 cells is not restored to
        /// its earlier size by the next appearance.
        /// </summary>
        public override void OnDisappearing()
        {
            MessagingCenter.Unsubscribe<object>(this, "DuplicateManikinsTapped");
            SessionTypeSetEvent -= ThrowEnsureActivationMessageShown;
            _fontSizeSubscriber.FontSizeChanged -= FontSizeHasChanged;
            _accessibilityService.VoiceOverStatusChanged -= ChangeSettingVoiceOverStatus;
            _previousSizeSelected = 0;

            EnsureVentilationActivationMessageHidden();

            StopScanning();
            base.OnDisappearing();
            StopSimulator();
        }

        /// <summary>
        /// Raised by the font-size subscriber while the page is shown.
        /// </summary>
        private void FontSizeHasChanged(object sender, FontSizeChangedEventArgs e)
        {
            CheckRunningSessionAndResizeGrid();
        }

        /// <summary>
        /// Rebuilds the cells only when the grid size actually changed and only between classes,
        /// for the same reason as in OnAppearing.
        /// </summary>
        private void CheckRunningSessionAndResizeGrid()
        {
            if(!IsSessionRunning && !CanEndClass)
                if(CheckFontSizeAndSetGridSize())
                    ResetGridCells();
        }

        /// <summary>
        /// Returns whether the grid size was changed. With scale above 1 and a 40-cell grid, 40 is
        /// remembered, the grid becomes 20 and true is returned; if the grid is already 20, nothing
        /// is remembered and false is returned. With scale back at 1 and 40 remembered, 40 is
        /// restored and true is returned.
        /// </summary>
        private bool CheckFontSizeAndSetGridSize()
        {
            var isEssential = _fontSizeSubscriber.GetScale() > 1;
            if (isEssential)
            {
                if (Settings.ClassroomGridSettings.GridSizeSlected == 20)
                    return false;
                _previousSizeSelected = ClassroomGridSettings.GridSizeSlected;
                Settings.ClassroomGridSettings.GridSizeSlected = 20;
                return true;
            }
            else if (!isEssential && _previousSizeSelected != 0)
            {
                ClassroomGridSettings.GridSizeSlected = _previousSizeSelected;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Resuming restarts scanning and the simulator stopped in OnSleep, re-shows the
        /// ventilation reminder if needed, and rechecks the font scale, which may have changed
        /// while asleep.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();
            StartScanningAsync();
            EnsureActivationMessageShownInVentilationMode();
            StartSimulatorAsync();

            CheckRunningSessionAndResizeGrid();
        }

        public override void OnSleep()
        {
            StopScanning();
            StopSimulator();
            base.OnSleep();
        }

        /// <summary>
        /// Hides the reminder and its subtext together and asks the view to hide the firmware
        /// toast; it is called before every navigation, session and type change.
        /// </summary>
        private void EnsureVentilationActivationMessageHidden()
        {
            VentilationActivationSubTextVisible = VentilationActivationReminderVisible = false;
            HideFirmwareUpdateToast?.Invoke(this, EventArgs.Empty);
        }

        private bool _ventilationActivationReminderVisible = false;
        public bool VentilationActivationReminderVisible
        {
            get => _ventilationActivationReminderVisible;
            set => SetProperty(ref _ventilationActivationReminderVisible, value);
        }

        private bool _groupSelectedDialogVisible = false;
        public bool GroupSelectedDialogVisible
        {
            get => _groupSelectedDialogVisible;
            set => SetProperty(ref _groupSelectedDialogVisible, value);
        }

        private bool _ventilationActivationSubTextVisible = false;
        public bool VentilationActivationSubTextVisible
        {
            get => _ventilationActivationSubTextVisible;
            set => SetProperty(ref _ventilationActivationSubTextVisible, value);
        }

        public string GroupText => $"{Localization.Group} {SelectedGroup}";

        /// <summary>
        /// Shows the group banner for two seconds; a call made while it is already visible does
        /// nothing.
        /// </summary>
        private async Task EnsureGroupSelectedDialogHasBeenShown()
        {
            if (GroupSelectedDialogVisible == false)
            {
                GroupSelectedDialogVisible = true;
                await Task.Delay(2000);
                GroupSelectedDialogVisible = false;
            }
        }

        /// <summary>
        /// Only in ventilation mode with no session running. It first polls every 100 ms until the
        /// group banner is gone, so the two messages never overlap. After 1.5 s the subtext
        /// follows, unless something hid the reminder in the meantime.
        /// </summary>
        private async Task EnsureActivationMessageShownInVentilationMode()
        {
            if (VentilationActivationReminderVisible == false && SessionType == SessionType.VentilationSession && !IsSessionRunning)
            {
                while (GroupSelectedDialogVisible)
                {
                    await Task.Delay(100);
                }

                VentilationActivationReminderVisible = true;
                await Task.Delay(1500);
                if (VentilationActivationReminderVisible)
                {
                    VentilationActivationSubTextVisible = true;
                }
            }
        }

        /// <summary>
        /// The toast is suppressed during a session so it cannot interrupt recording.
        /// </summary>
        protected override void NewDataManager_FoundManikinWithOutdatedFirmware(object sender,
            IFeedbackCellData e)
        {

            if (!IsSessionRunning && !_hasShownFirmwareUpdateToast)
            {
                _hasShownFirmwareUpdateToast = true;
                ManikinWithOldFirmwareConnected?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Counts the recorded tests of each type for the selected group; with no data manager yet,
        /// the counts keep their previous values.
        /// </summary>
        protected override void UpdateCountOfSessions()
        {
            if (_newDataManager != null)
            {
                NumberOfCompressionSessionsPerformed = _newDataManager.Tests
                    .Count(x => x.Type == SessionType.CompressionSession && x.GroupTag == SelectedGroup);
                NumberOfVentilationSessionsPerformed = _newDataManager.Tests
                    .Count(x => x.Type == SessionType.VentilationSession && x.GroupTag == SelectedGroup);
                NumberOf302SessionsPerformed = _newDataManager.Tests
                    .Count(x => x.Type == SessionType.CpRSession && x.GroupTag == SelectedGroup);
            }
        }

        /// <summary>
        /// ApplyGridSettings is raised first so the view applies the new grid layout before the
        /// cells are rebuilt. Names are two-digit and rise from the range start: 20 cells in the
        /// 43–84 range give "43" to "62", otherwise "01" to "20". The loop counter only sets how
        /// many cells are made.
        /// </summary>
        protected void ResetGridCells()
        {
            ApplyGridSettings?.Invoke(this, EventArgs.Empty);

            FeedbackCells.Clear();
            // tu pocetne cislo na 43
            int forInLimitCellAssignment = 1;
            if (ClassroomGridSettings.ManikinRangeSet == ManikinNumberRange.FortyThreeToEightyFour)
                forInLimitCellAssignment = 43;

            for (int i = ClassroomGridSettings.AmountOfManikinsToShow; i > 0; i--)
            {
                string name = string.Format("{0:00}", forInLimitCellAssignment);
                FeedbackCells.Add(new ClassroomFeedbackCell { Name = name });
                forInLimitCellAssignment++;
            }
        }

        /// <summary>
        /// Runs on the timer thread and only raises the change; SessionDuration reads the stopwatch
        /// on demand.
        /// </summary>
        private void OnTimedEvent(object sender, ElapsedEventArgs e)
        {
            NotifyPropertyChanged("SessionDuration");
        }

        /// <summary>
        /// Enabled in debug mode, when the endpoint setting is on, or when the geolocation
        /// service's check on the locale's country code passes.
        /// </summary>
        private void UpdateCloudButtonEnabled()
        {
            IsCloudButtonEnabled = _settingsService.IsDebugMode || _settingsService.UsingChinaEndpoint || _geolocationService.IsLocatedInChinaBasedOnCountryCode(_geolocationService.GetCountryCodeFromLocale());
        }

        private bool _isCloudButtonEnabled;
        public bool IsCloudButtonEnabled
        {
            get => _isCloudButtonEnabled;
            set => SetProperty(ref _isCloudButtonEnabled, value);
        }

        /// <summary>
        /// The command parameter is turned into the page name with ToString, so it must be
        /// non-null.
        /// </summary>
        private async Task MenuNavigationAsync(object route)
        {
            EnsureVentilationActivationMessageHidden();
            await NavigationService.NavigateAsync(route.ToString());
        }

        private bool CanChangeSessionType(SessionType? arg)
        {
            return !IsSessionRunning;
        }

        /// <summary>
        /// Fetches a location only if none is known yet; any failure is logged and not rethrown, so
        /// page appearance continues.
        /// </summary>
        private async Task GetLocationAsync()
        {
            try
            {
                if (_geolocationService.LastKnownLocation == null)
                {
                    await _geolocationService.GetLocationAsync();
                }
            }
            catch (Exception e)
            {
                Log.Error("End get location crash", e, "LOCATION010101");
            }
        }

        /// <summary>
        /// starts the timer
        /// </summary>
        public void StartBackgroundTimer()
        {
            if (!_backgroundTimer.Enabled)
            {
                _backgroundTimer.Start();
            }
        }

        /// <summary>
        /// Stops the timer
        /// </summary>
        public void StopBackgroundTimer()
        {
            _backgroundTimer.Stop();
        }

        public override void OnNavigatedFrom(INavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
        }


        /// <summary>
        /// A final-parameters value means the page is returned to from an end page. Otherwise, a
        /// missing data manager means a first arrival that must start a class, and an existing one
        /// only needs its counts refreshed.
        /// </summary>
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            string finalParameters =  parameters.GetValue<string>(NavigationParametersConstants.EndSessionFinalParameters);
            if (finalParameters != default)
            {
                // Coming back from a test result means a session was finished, so the class can
                // now be ended.
                bool isFromTestResultPage = parameters.GetValue<bool>(NavigationParametersConstants.FromTestResultParameters);
                if (isFromTestResultPage)
                {
                    UpdateCountOfSessions();
                    CanEndClass = true;
                }

                // Continuing with grouping on moves to the next group and shows that group's
                // counts.
                if (finalParameters == "ContinueSession" && SelectedGroupService.IsGroupingEnabled)
                {
                    _selectedGroupService.ToggleSelectedGroup();
                    UpdateCountOfSessions();
                }

                // A retry starts a new session of the same type straight away.
                if (finalParameters == "RetrySession")
                {
                    StartSession();
                }

                // A new class clears the endable flag, resets the group, restarts the data manager
                // and reapplies the font-based grid size, which is allowed now that CanEndClass is
                // false.
                if (finalParameters == "newClass")
                {
                    CanEndClass = false;
                    _selectedGroupService.ResetSelectedGroup();
                    ClearAndStart();
                    CheckRunningSessionAndResizeGrid();
                }
            }
            else if (_newDataManager == null)
            {
                ClearAndStart();
            }
            else
            {
                UpdateCountOfSessions();
            }

            // A fresh navigation to the page always starts from the first group, even after the
            // branches above.
            if (parameters.GetNavigationMode() == NavigationMode.New)
            {
                _selectedGroupService.ResetSelectedGroup();
            }

            // SelectedGroup and GroupText read through the service, so their changes are raised by
            // hand here.
            NotifyPropertyChanged(nameof(SelectedGroupService));
            NotifyPropertyChanged(nameof(SelectedGroup));
            NotifyPropertyChanged(nameof(GroupText));
            if (SelectedGroupService.IsGroupingEnabled)
            {
                EnsureGroupSelectedDialogHasBeenShown();
            }

            EnsureActivationMessageShownInVentilationMode();
            // Live feedback is reconfigured for the current session type and the score threshold
            // from settings on every arrival.
            _newDataManager.ChooseLiveFeedback(SessionType,Settings.Settings.ScoreThreshold);
        }

        /// <summary>
        /// A null argument only hides the reminders and leaves the type unchanged.
        /// </summary>
        private void ChangeSessionType(SessionType? newSessionType)
        {
            EnsureVentilationActivationMessageHidden();
            if (newSessionType.HasValue)
            {
                SessionType = newSessionType.Value;
            }
        }

        /// <summary>
        /// From the course delivery platform the class is handed back to that app without
        /// confirmation; otherwise the user must confirm before the class is ended and marked as no
        /// longer in progress.
        /// </summary>
        private async Task EndClassAsync()
        {
            EnsureVentilationActivationMessageHidden();
            if (_settingsService.OriginatesFromCourseDeliveryPlatform)
            {
                _externalOpener.NavigateToApp(_settingsService.OriginatesFromCourseDeliveryPlatformAppType);
            }
            else
            {
                var isOk = await _popupService.ShowPopupAsync(Localization.Yes,
                    Localization.NotYet,
                    Localization.AreYouReadyToEndTraining);
                if (isOk)
                {
                    EndClass();
                    Settings.Settings.IsClassInProgress = false;
                }
            }
        }

        /// <summary>
        /// CanEndClass is cleared first so the button disables at once. The overall summary is
        /// saved and uploaded, and scanning stops. If the summary has nothing to show, the user is
        /// told no data was registered and a new class is started instead of opening the end-class
        /// page. Location status failures are only logged.
        /// </summary>
        private async Task EndClass()
        {
            try
            {
                CanEndClass = false;

                var classResult = _newDataManager.FinishAndGetOveralSummary();
                SaveClassToStorageTask(classResult);
                StopScanning();
                try
                {
                    await _geolocationService.GetStatus();
                }
                catch (Exception e)
                {
                    Log.Error("End session exception when setting location status",e,"ENDSESSIONLOCATIONSTATUS01");
                }
                if (_newDataManager.AnyDataToShowInOverallSummary)
                {
                    try
                    {
                        NavigationParameters navigationParams = new NavigationParameters();
                        navigationParams.Add(NavigationParametersConstants.EndClassInitialParameters, classResult);
                        await NavigationService.NavigateAsync(NavigationConstants.GoToEndClassPage, navigationParams);
                    }
                    catch (Exception e)
                    {
                        LogErrorAndShowDialog("There was a problem ending the session", "ER701191", e);
                    }
                }
                else
                {
                    await _popupService.ShowPopupAsync(Localization.Ok, string.Empty, Localization.NoDataRegistered, string.Empty, false);
                    await ClearAndStart();
                }
            }
            catch (Exception e)
            {
                LogErrorAndShowDialog("There was a problem ending the session", "ER70119", e);
            }
        }

        /// <summary>
        /// Runs on the timer thread every ten minutes.
        /// </summary>
        public void BackgroundTimerElapsed(Object sender, ElapsedEventArgs e)
        {
            SaveIfNotAlreadyInProgess();
        }

        /// <summary>
        /// Skips the resend while a post or a resend is already flagged, so two uploads of the same
        /// stored file do not overlap.
        /// </summary>
        public  void SaveIfNotAlreadyInProgess()
        {
            if (_synchronizationStatuses.IsPostingToCloud || _synchronizationStatuses.IsReSendingData)
            {
                return;
            }
            SendClassromDataTask();
        }

        /// <summary>
        /// Stops the background timer so a resend cannot run during the save, and restarts it
        /// afterwards. The group renaming is done on the Clone() result, not on the summary passed
        /// in. The set is uploaded first and then written to the "StoredClassroomDatas" file.
        /// </summary>
        public async Task SaveClassToStorageTask(ScoringDataSetDto scoringDataSetDto)
        {
            StopBackgroundTimer();
            SyncedScoringDataSetDto syncedScoringDataSetDto = new SyncedScoringDataSetDto();
            syncedScoringDataSetDto.ScoringDataSetDto = scoringDataSetDto.Clone();

            if (SelectedGroupService.IsGroupingEnabled)
            {
                UpdateManikinNamesIfUsingGrouping(syncedScoringDataSetDto);
            }

            await _dataUploader.UploadClassroomDataSet(syncedScoringDataSetDto);

            await AddOrUpdateToLocalStorage("StoredClassroomDatas", syncedScoringDataSetDto);
            StartBackgroundTimer();
        }

        /// <summary>
        /// Loads the stored file or starts an empty one, then drops any entry with the same
        /// SessionId before adding, so saving the same class again replaces its earlier copy
        /// instead of duplicating it.
        /// </summary>
        private async Task AddOrUpdateToLocalStorage(string fileName, SyncedScoringDataSetDto scoringDataSetToStore)
        {
            StoredDataSetsFile dataFile = await _storageManager.LoadFileAsync<StoredDataSetsFile>(fileName, Environment.SpecialFolder.MyDocuments);
            if (dataFile == null)
            {
                dataFile = new StoredDataSetsFile();
            }

            dataFile.ClassroomDataSets.RemoveAll(x => x.ScoringDataSetDto.SessionId.Equals(scoringDataSetToStore.ScoringDataSetDto.SessionId));
            dataFile.ClassroomDataSets.Add(scoringDataSetToStore);
            await _storageManager.WriteFileAsync(dataFile, Environment.SpecialFolder.MyDocuments);
        }

        /// <summary>
        /// Appends the group tag to each manikin name so results of different groups on one manikin
        /// stay apart; "05" tagged "B" becomes "05 B". Individual summaries are renamed only when
        /// tagged, and all four sub-session lists are renamed without that check.
        /// </summary>
        private void UpdateManikinNamesIfUsingGrouping(SyncedScoringDataSetDto syncedScoringDataSetDto)
        {
            foreach (var indResult in syncedScoringDataSetDto.ScoringDataSetDto.IndividualsSummaries)
            {
                if (indResult.GroupTag != null)
                {
                    indResult.ManikinName = indResult.ManikinName + " " + indResult.GroupTag;
                }
            }
            ProcessGroupNamesForList(syncedScoringDataSetDto.ScoringDataSetDto.QualifyingSubSessions);
            ProcessGroupNamesForList(syncedScoringDataSetDto.ScoringDataSetDto.Races);
            ProcessGroupNamesForList(syncedScoringDataSetDto.ScoringDataSetDto.Tests);
            ProcessGroupNamesForList(syncedScoringDataSetDto.ScoringDataSetDto.Trainings);
        }

        private void ProcessGroupNamesForList(List<SubSessionDataSetDto> list)
        {
            foreach (var subSessionDataSet in list)
            {
                foreach (var indResult in subSessionDataSet.IndividualResults)
                {
                    indResult.ManikinName = indResult.ManikinName + " " + indResult.GroupTag;
                }
            }
        }

        /// <summary>
        /// Try to send persisted and non-posted stored classroom data sets
        /// </summary>
        public async Task SendClassromDataTask()
        {
            _synchronizationStatuses.IsReSendingData = true;
            try
            {
                StoredDataSetsFile storedFile = await _storageManager.LoadFileAsync<StoredDataSetsFile>("StoredClassroomDatas", Environment.SpecialFolder.MyDocuments);
                if (storedFile == null)
                {
                    storedFile = new StoredDataSetsFile();
                }

                foreach (var dataSetToSend in storedFile.ClassroomDataSets)
                {
                    if (dataSetToSend.SynchronizedDate == null)
                    {
                        await _dataUploader.UploadClassroomDataSet(dataSetToSend);
                    }
                }
                await _storageManager.WriteFileAsync(storedFile, Environment.SpecialFolder.MyDocuments);
                _synchronizationStatuses.IsReSendingData = false;
            }
            catch (Exception e)
            {
                _synchronizationStatuses.IsReSendingData = false;
                Log.Error("There was a problem in the background job", e, "RWC11112345");
            }
        }

        /// <summary>
        /// Marks the class in progress and broadcasts "SessionStarted" for other listeners. The
        /// stopwatch is reset so the shown duration starts at zero, and IsSessionRunning is set
        /// before the data manager starts the test.
        /// </summary>
        private void StartSession()
        {
            EnsureVentilationActivationMessageHidden();
            Settings.Settings.IsClassInProgress = true;
            MessagingCenter.Send(this, "SessionStarted");
            
            _stopWatch.Reset();
            _stopWatch.Start();
            _timer.Start();
            
            IsSessionRunning = true;
            _newDataManager.StartTest(SessionType);

        }

        /// <summary>
        /// The test is stopped under the selected group's tag. A session with no manikin activity
        /// is not saved or shown; if no test exists yet, the class is also marked as not in
        /// progress.
        /// </summary>
        private async Task EndSessionAsync()
        {
            EnsureVentilationActivationMessageHidden();
            try
            {
                IsSessionRunning = false;
                // The duration is hidden now; it and its tick start again with the next session.
                _stopWatch.Stop();
                _timer.Stop();
                MessagingCenter.Send(this, "SessionEnded");
                _newDataManager.StopTest(SelectedGroup);
                var session = _newDataManager.LatestRecordingDto;
                if (!session.AnyActivity)
                {
                    Log.Info("Test session is not saved. No data received from the manikins");
                    if (Settings.Settings.IsClassInProgress && _newDataManager.Tests.Count == 0) //fix for the case if we toggle scanning after the first pushing of End session button
                    {
                        Settings.Settings.IsClassInProgress = false;
                    }
                    return;
                }

                // Only a session with activity makes the class endable and opens the result page
                // with that recording.
                CanEndClass = true;
                var navigationParams = new NavigationParameters();
                navigationParams.Add(NavigationParametersConstants.EndSessionInitialParameters, session);
                await NavigationService.NavigateAsync(NavigationConstants.EndSessionPage, navigationParams);
                
                UpdateCountOfSessions();

                //Send data after the page is shown so we don't hinder the UI somehow
                SendSessionDataToTheCloud();
            }
            catch (Exception e)
            {
                LogErrorAndShowDialog("Error while ending session", "Error01", e);
            }
        }

        /// <summary>
        /// Summarizes the whole class so far, not only this session; saving it under its session id
        /// replaces the copy stored after the previous session.
        /// </summary>
        private void SendSessionDataToTheCloud()
        {
            ScoringDataSetDto session = _newDataManager.FinishAndGetOveralSummary();
            SaveClassToStorageTask(session);
        }

        /// <summary>
        /// Opens the firmware update page without animation; failures are logged and shown in a
        /// dialog.
        /// </summary>
        private async Task YesUpdateFirmwareAsync()
        {
            try
            {
                await NavigationService.NavigateAsync(NavigationConstants.SettingsUpdateManikinFirmwarePage, animated: false);
            }
            catch (Exception e)
            {
                LogErrorAndShowDialog("Error while ending session", "Error01", e);
            }
        }

        /// <summary>
        /// The race page receives the same cell collection and data manager instance, so it works
        /// on this screen's live data.
        /// </summary>
        private Task NavigateToRaceAsync()
        {
            var navParams = new NavigationParameters();
            navParams.Add("FeedbackCellData", FeedbackCells);
            navParams.Add("ClassroomDataManager", _newDataManager);

            return NavigationService.NavigateAsync(NavigationConstants.RaceHeatPage, navParams, useModalNavigation: false);
        }

        /// <summary>
        /// Runs only when the simulator setting is on, passing the session type and the
        /// FeedbackCellDataUpdated event so that simulated data is raised through it.
        /// </summary>
        private void StartSimulatorAsync()
        {
            if (_settingsService.RunSimulator)
            {
                _simulator.Start(SessionType, FeedbackCellDataUpdated);
            }
        }
        private void StopSimulator()
        {
            _simulator.Stop();
        }
    }
}
