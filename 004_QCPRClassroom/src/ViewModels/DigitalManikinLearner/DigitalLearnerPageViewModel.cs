/*
 * Drives the learner screen during a digital manikin session. Compression rates from the digital
 * manikin service are checked against a 100–120 range, shown as border colour and inactivity
 * state, and sent to the learner service as hints. A one-second inactivity timer and a ten-second
 * result timer run alongside instructor events from the learner service, which start and stop
 * sessions, end the class or change the session type. InitAndStart hooks these on navigation and
 * resume, and StopCommunication unhooks them before leaving or sleeping. When the instructor stops
 * the session, a final result is built and passed to the result page together with the latest
 * intermediate result.
 */
using Zalrevel.ZalsaNex.XamarinQcpr.Components.Common;
using Zalrevel.ZalsaNex.XamarinQcpr.Components.Common.Abstractions;
using System;
using System.Reactive.Linq;
using System.Windows.Input;

using Xamarin.Forms;

using Prism.Commands;
using Prism.Navigation;
using Prism.Services;

using QCPRClassroom.Interfaces;
using QCPRClassroom.Enums;
using QCPRClassroom.Helpers;
using QCPRClassroom.Constants;
using QCPRClassroom.Models.SignalrData;
using QCPRClassroom.Models.LearnerMessages;
using QCPRClassroom.Args;
using QCPRClassroom.Services;
using Xamarin.Essentials;
using System.Timers;
using Zalrevel.PCL.Common.Helpers;

using Timer = System.Timers.Timer;
using QCPR.AdvertisedData.Scoring.Feedback;
using QCPR.AdvertisedData.Scoring.Context;
using Microsoft.AspNetCore.SignalR.Client;
using QCPRClassroom.Settings;
using QCPRClassroom.Styles;


namespace QCPRClassroom.ViewModels.DigitalManikinLearner
{
    /// <summary>
    /// Rate tracking runs only while SessionTypeSupported is true. The SessionType setter ties that
    /// flag to the ChangeSessionType value, and any other type only updates NotSupportedText.
    /// </summary>
    public class DigitalLearnerPageViewModel : ViewModelExtended
    {
        private readonly IDigitalManikinService _digitalManikinService;
        private ILearnerService _learnerService { get; }
        /// <summary>
        /// Number of one-second ticks without a positive rate before inactivity is flagged;
        /// InactivityTimerElapsed shows the trace.
        /// </summary>
        private readonly int _inactivityDuration = 3;
        private readonly Timer _inactivityTimer;
        /// <summary>
        /// Rises once per inactivity tick, up to _inactivityDuration, and falls once per positive
        /// rate, so it measures recent ticks without compressions.
        /// </summary>
        private int _inactivityCounter;
        /// <summary>
        /// Latest intermediate result. It is cleared when a new session starts and handed to the
        /// result page as a fallback score.
        /// </summary>
        private LearnerResultData _intermediateResult;
        private Timer _resultTimer;
        /// <summary>
        /// Score of the last intermediate result that the learner service reported as sent.
        /// </summary>
        private int _lastSentResult;
        private HintOfImprovement? _compressionHint = null;
        private SessionType _sessionType;
        private string _sessionTypeLabelResolved;
        private string _notSupportedText;
        private bool _sessionTypeSupported = true;
        private bool _isSessionRunning;
        private bool _isGoodState;
        private bool _compressionInactivity;
        private ILimits _compressionRateLimits;
        private int _compressionRateValue;
        private LearnerConnectionStatus _connectionStatus;
        private bool _showHints;
        public View _hintsView;
        public string LearnerName => _learnerService?.LearnerName;
        private string _debugData;

        public ICommand GoBackToSelectManikinCommand { get; }

        public DigitalLearnerPageViewModel(ILearnerService learnerService,
            INavigationService navigationService,
            IPageDialogService dialogService,
            IAnalyticsService analyticsService,
            IDigitalManikinService digitalManikinService,
            IPopupService popupService,
            IGeolocationService geolocationService) : base(navigationService, dialogService, analyticsService, popupService, geolocationService, learnerService)
        {
            _digitalManikinService = digitalManikinService;
            // Each rate the service emits sets CompressionRateValue, which recomputes IsGoodState.
            // A positive rate also moves the inactivity counter back one and clears the inactivity
            // flag. A rate of 0 leaves the counter alone, so the timer keeps counting toward
            // inactivity.
            _digitalManikinService.DigitalManikinScore.Subscribe((int rate) =>
            {
                CompressionRateValue = rate;
                if (rate > 0 && _inactivityCounter > 0)
                {
                    _inactivityCounter--;
                    CompressionInactivity = false;
                }
                if (DebugSettings.IsDebugMode)
                {
                    DebugData = $"Current rate: {rate}";
                }
            });

            _learnerService = learnerService;
            SetLearnerLocation();
            // The constructor resolves the label with false, while the SessionType setter later
            // uses true.
            SessionTypeLabelResolved = AccessabilityHelper.SessionTypeToHelpText(SessionType.ChangeSessionType, false);
            _learnerService.SetDeviceType(GetDeviceTypeApiData(QCPRClassroom.Enums.DeviceType.VirtualManikin));
            // Rates from 100 to 120 inclusive count as good. These limits drive IsGoodState, the
            // border colour and the hint sent to the learner service.
            CompressionRateLimits = new Limits
            {
                LowerLimit = 100,
                UpperLimit = 120,
                MinimumValueForEventDetection = 10
            };
            CompressionInactivity = false;
            _inactivityCounter = 0;
            // Both timers are created stopped and with no handler; StartTimer and StartSession
            // attach handlers and start them.
            _inactivityTimer = new Timer { Interval = TimeSpan.FromSeconds(1).TotalMilliseconds };
            _resultTimer = new Timer { Interval = TimeSpan.FromSeconds(10).TotalMilliseconds };
            // Stops the handlers and the inactivity timer, then navigates to manikin selection
            // with the switching flag set.
            GoBackToSelectManikinCommand = new Command(async () =>
            {
                StopCommunication();
                var navParam = new NavigationParameters();
                navParam.Add("SwitchingFromDigitalToManikin", true);
                await NavigationService.NavigateAsync(NavigationConstants.LearnerSelectManikinPage, navParam);
            });
        }

        public event EventHandler AppSleep;
        public event EventHandler AppResume;

        /// <summary>
        /// Called on every inactivity tick with the current rate. Negative rates and unsupported
        /// session types send nothing. Otherwise the hint is stored and pushed to the learner
        /// service.
        /// </summary>
        private void HandleCompressionHint(int compression)
        {
            if (compression < 0 || !SessionTypeSupported)
            {
                return;
            }

            _compressionHint = GetCompressionHint(compression);
            _learnerService.SetHintOfImprovement(GetHintOfImprovementApiData(_compressionHint.Value));
        }

        /// <summary>
        /// Compares against CompressionRateLimits, so every path yields a value. With 100–120, a
        /// rate of 95 gives TooSlow, 125 gives TooFast, and 100, 110 or 120 give RightFrequency.
        /// </summary>
        private HintOfImprovement? GetCompressionHint(int compression)
        {
            HintOfImprovement? hint = null;
            if (compression < CompressionRateLimits.LowerLimit)
            {
                hint = HintOfImprovement.TooSlow;
            }
            else if (compression > CompressionRateLimits.UpperLimit)
            {
                hint = HintOfImprovement.TooFast;
            }
            else
            {
                hint = HintOfImprovement.RightFrequency;
            }

            return hint;
        }

        /// <summary>
        /// Acts only for supported session types. StopTimer runs first and removes any existing
        /// Elapsed handler, so repeated calls from InitAndStart and the SessionTypeSupported setter
        /// never attach it twice.
        /// </summary>
        private void StartTimer()
        {
            if (SessionTypeSupported)
            {
                StopTimer();
                _inactivityTimer.Elapsed += InactivityTimerElapsed;
                _inactivityTimer.Start();
                _digitalManikinService.RegisterForVideoCompression();
            }
        }

        /// <summary>
        /// Clears CompressionInactivity, which refreshes the border and label bindings through
        /// NotifyUIView, and unregisters video compression in the service.
        /// </summary>
        private void StopTimer()
        {
            _inactivityTimer.Elapsed -= InactivityTimerElapsed;
            _inactivityTimer.Stop();
            CompressionInactivity = false;
            _digitalManikinService.UnregisterForVideoCompression();
        }

        /// <summary>
        /// Runs once per second. With the counter at 0 and no positive rates, ticks one to three
        /// raise it to 3, and the fourth tick sees 3 &gt;= 3 and sets CompressionInactivity.
        /// Inactivity therefore shows about four seconds after the last positive rate. Once the
        /// counter is back at 0, a tick clears the flag again.
        /// </summary>
        private void InactivityTimerElapsed(object sender, ElapsedEventArgs e)
        {
            if (_inactivityCounter >= _inactivityDuration)
            {
                CompressionInactivity = true;
            }
            else if (_inactivityCounter <= 0)
            {
                CompressionInactivity = false;
            }

            // Because of this cap, one positive rate takes the counter from 3 to 2. Inactivity is
            // then flagged again after two more ticks without rates.
            if (_inactivityCounter < _inactivityDuration)
            {
                _inactivityCounter++;
            }

            // The hint is sent again on every tick, even when the rate has not changed.
            HandleCompressionHint(CompressionRateValue);
        }

        /// <summary>
        /// A new command is built each time the property is read.
        /// </summary>
        public DelegateCommand QuitCommand
        {
            get
            {
                return new DelegateCommand(async () =>
                {
                    if (await DialogService.DisplayAlertAsync("Are you sure you want to quit?", "You will leave the class you are participating in.", "Quit", "Cancel"))
                    {
                        try
                        {
                            // The result timer is unhooked and stopped before leaving, so no
                            // intermediate send runs while the learner leaves the class. Any
                            // failure in this sequence is only logged, and the page stays open.
                            _resultTimer.Elapsed -= ResultTimerElapsedAsync;
                            _resultTimer.Stop();
                            StopCommunication();
                            await _learnerService.LeaveClass();
                            await _learnerService.Disconnect();
                            await NavigationService.GoBackToRootAsync();
                        }
                        catch (Exception ex)
                        {
                            Log.Error("Quit from digital session page", ex, "LD003");
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Each handler is removed before it is added, so calling this on every navigation and
        /// resume keeps exactly one subscription per event.
        /// </summary>
        private void BindLearnerService()
        {
            _learnerService.ClassEndedByInstructor -= ClassEndedByInstructor;
            _learnerService.ClassEndedByInstructor += ClassEndedByInstructor;
            _learnerService.SessionStartedByInstructor -= SessionStartedByInstructor;
            _learnerService.SessionStartedByInstructor += SessionStartedByInstructor;
            _learnerService.SessionStoppedByInstructor -= SessionStoppedByInstructor;
            _learnerService.SessionStoppedByInstructor += SessionStoppedByInstructor;
            _learnerService.SessionTypeChanged -= SessionTypeChanged;
            _learnerService.SessionTypeChanged += SessionTypeChanged;
            _learnerService.ConnectionStateUpdated -= LearnerService_ConnectionStateUpdated;
            _learnerService.ConnectionStateUpdated += LearnerService_ConnectionStateUpdated;
        }

        /// <summary>
        /// Touches no timers; StopCommunication pairs it with StopTimer.
        /// </summary>
        public void UnbindLearnerService()
        {
            _learnerService.SessionStoppedByInstructor -= SessionStoppedByInstructor;
            _learnerService.SessionStartedByInstructor -= SessionStartedByInstructor;
            _learnerService.ClassEndedByInstructor -= ClassEndedByInstructor;
            _learnerService.SessionTypeChanged -= SessionTypeChanged;
            _learnerService.ConnectionStateUpdated -= LearnerService_ConnectionStateUpdated;
        }

        private void LearnerService_ConnectionStateUpdated(object sender, LearnerConnectionStatusArgs e)
        {
            ConnectionStatus = e.Status;
        }

        /// <summary>
        /// Raises AppSleep first, marks the service as in the background, and halts both timers and
        /// all learner-service handlers. OnResume rebuilds them through InitAndStart.
        /// </summary>
        public override void OnSleep()
        {
            AppSleep?.Invoke(this, EventArgs.Empty);
            _learnerService.IsAppInBackground = true;
            StopCommunication();
            _resultTimer.Elapsed -= ResultTimerElapsedAsync;
            _resultTimer.Stop();
            base.OnSleep();
        }

        /// <summary>
        /// Reconnects only when the hub is Disconnected. A failed connect is logged, and
        /// InitAndStart still runs to rebind handlers. It restarts a session only if the service
        /// reports Started.
        /// </summary>
        public override void OnResume()
        {
            AppResume?.Invoke(this, EventArgs.Empty);
            try
            {
                base.OnResume();

                if (_learnerService.ConnectionState.Equals(HubConnectionState.Disconnected))
                {
                    _learnerService.Connect(true);
                }
            }
            catch (Exception ex)
            {
                Log.Error("Connect on OnResume", ex, "LD004");

            }
            InitAndStart(false);
            _learnerService.IsAppInBackground = false;
        }

        /// <summary>
        /// Clearing _intermediateResult stops a summary from the previous session being passed as
        /// the fallback to the result page.
        /// </summary>
        private void SessionStartedByInstructor(object sender, EventArgs e)
        {
            try
            {
                _intermediateResult = null;
                StartSession();
            }
            catch (Exception ex)
            {
                Log.Error("Session started by Instructor", ex, "LD005");
            }
        }

        /// <summary>
        /// IsSessionRunning is cleared before the try, so it is already false even if building the
        /// result throws.
        /// </summary>
        private void SessionStoppedByInstructor(object sender, EventArgs e)
        {
            IsSessionRunning = false;
            try
            {
                if (SessionTypeSupported)
                {
                    // The result timer is stopped, and the service's calculation runs, before
                    // SessionResult is read, so no intermediate send follows the end result.
                    _resultTimer.Elapsed -= ResultTimerElapsedAsync;
                    _resultTimer.Stop();
                    _digitalManikinService.StopSessionCalculateResult();
                    // The score is the average over rates above zero, classified with
                    // GetCompressionHint. The last Create argument is false here and true for
                    // intermediate results.
                    var rate = _digitalManikinService.SessionResult.AverageCompressionRateOfRatesAboveZero;
                    LearnerResultData endResult = LearnerResultData.Create
                    (
                        _learnerService.ClassroomId,
                        _learnerService.LearnerId,
                        rate,
                        GetCompressionHint(rate).HasValue ? GetCompressionHint(rate).Value : HintOfImprovement.SessionTypeManikin,
                        0,
                        LearnerLocation,
                        false
                    );
                    StopCommunication();
                    // Navigation is posted to the main thread, and _intermediateResult is read
                    // when the posted action runs.
                    MainThread.BeginInvokeOnMainThread(async () =>
                    {
                        var navParam = new NavigationParameters();
                        navParam.Add(NavigationParametersConstants.EndSessionInitialParameters_EndResult, endResult);
                        navParam.Add(NavigationParametersConstants.EndSessionInitialParameters_IntermediateSummary, _intermediateResult);
                        navParam.Add(NavigationParametersConstants.EndSessionSessionResult, _digitalManikinService.SessionResult);
                        await NavigationService.NavigateAsync(NavigationConstants.DigitalLearnerResultPage, navParam);
                    });
                }
            }
            catch (Exception ex)
            {
                Log.Error("Session Stopped by Instructor digital session page", ex, "LD006");
            }
        }

        /// <summary>
        /// First undoes the video compression registration made by StartTimer. For supported types
        /// it then starts the service session and restarts the ten-second result timer with a
        /// single handler.
        /// </summary>
        private void StartSession()
        {
            _digitalManikinService.UnregisterForVideoCompression();

            IsSessionRunning = true;
            if (SessionTypeSupported)
            {
                _digitalManikinService.StartSession();
                _resultTimer.Elapsed -= ResultTimerElapsedAsync;
                _resultTimer.Stop();
                _resultTimer.Elapsed += ResultTimerElapsedAsync;
                _resultTimer.Start();
            }
        }

        /// <summary>
        /// Runs every ten seconds as a timer event handler, so exceptions are caught and only
        /// logged. The current intermediate score is classified and stored in _intermediateResult
        /// before sending, so it is kept even when the retrying send fails.
        /// </summary>
        private async void ResultTimerElapsedAsync(object sender, ElapsedEventArgs e)
        {
            try
            {
                var intermediateScore = _digitalManikinService.GetIntermediateScore();
                var compressionHint = GetCompressionHint(intermediateScore);
                HintOfImprovement hintOfimprovement = compressionHint.HasValue ? compressionHint.Value : HintOfImprovement.SessionTypeManikin;

                _intermediateResult = LearnerResultData.Create
                (
                    _learnerService.ClassroomId,
                    _learnerService.LearnerId,
                    intermediateScore,
                    hintOfimprovement,
                    0,
                    LearnerLocation,
                    true
                );
                var result = await _learnerService.SendSessionResultWithRetry(_intermediateResult, 2, 2);

                if (result)
                {
                    _lastSentResult = intermediateScore;
                }
            }
            catch (Exception ex)
            {
                Log.Error("Fail to send intermediate result from virtual manikin", ex, "failure_intermediate_result");
            }
        }

        /// <summary>
        /// Reads whether to show onboarding hints and whether the result page asked for an
        /// immediate session start.
        /// </summary>
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            ShowHints = parameters.GetValue<bool>(NavigationParametersConstants.ShowDigitalOnboardingHints);
            bool startSession = parameters.GetValue<bool>(NavigationParametersConstants.NavigatedFromResultShouldStartSession);
            InitAndStart(startSession);
        }

        /// <summary>
        /// Shared by navigation and resume. Setting SessionType first may flip
        /// SessionTypeSupported, which starts or stops the inactivity timer. Handlers are then
        /// bound and the timer restarted. A session starts when asked for explicitly or when the
        /// class session is already Started.
        /// </summary>
        private void InitAndStart(bool startSession)
        {
            SessionType = _learnerService.ClassSessionType;

            BindLearnerService();
            StartTimer();
            if (startSession || _learnerService.ClassSessionStatus == SessionStatus.Started)
            {
                StartSession();
            }
            else
            {
                IsSessionRunning = false;
            }
        }

        private void StopCommunication()
        {
            UnbindLearnerService();
            StopTimer();
        }

        /// <summary>
        /// Disconnects, stops both timers and all handlers, and resets ClassSessionType to
        /// ChangeSessionType. The return to the root page is posted to the main thread.
        /// </summary>
        private void ClassEndedByInstructor(object sender, EventArgs e)
        {
            try
            {
                _learnerService.Disconnect();
                _resultTimer.Elapsed -= ResultTimerElapsedAsync;
                _resultTimer.Stop();
                StopCommunication();
                _learnerService.ClassSessionType = SessionType.ChangeSessionType;
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await NavigationService.GoBackToRootAsync();
                });
            }
            catch (Exception ex)
            {
                Log.Error("Class ended by Instructor digital session page", ex, "LD007");
            }
        }

        /// <summary>
        /// Type changes are ignored while a session runs, so the running session keeps its mode;
        /// InitAndStart reads the type again later.
        /// </summary>
        private void SessionTypeChanged(object sender, EventArgs e)
        {
            if (!IsSessionRunning)
            {
                SessionType = _learnerService.ClassSessionType;
            }
        }

        public SessionType SessionType
        {
            get
            {
                return _sessionType;
            }
            set
            {
                // Acts only on an actual change. It refreshes the label and the not-supported
                // text, and sets SessionTypeSupported true only for ChangeSessionType, which
                // starts or stops the inactivity timer.
                if (SetProperty(ref _sessionType, value))
                {
                    SessionTypeLabelResolved = AccessabilityHelper.SessionTypeToHelpText(SessionType, true);
                    NotSupportedText = $"Your device does not support\n {SessionTypeLabelResolved} mode";
                    SessionTypeSupported = SessionType == SessionType.ChangeSessionType;
                }
            }
        }
        public bool SessionTypeSupported
        {
            get
            {
                return _sessionTypeSupported;
            }
            set
            {
                // On an actual change, NotifyUIView refreshes the border and label bindings, and
                // the timer is started or stopped to match.
                if (SetProperty(ref _sessionTypeSupported, value, NotifyUIView))
                {
                    if (SessionTypeSupported)
                    {
                        StartTimer();
                    }
                    else
                    {
                        StopTimer();
                    }
                }
            }
        }

        public string SessionTypeLabelResolved
        {
            get => _sessionTypeLabelResolved;
            set => SetProperty(ref _sessionTypeLabelResolved, value);
        }

        public string NotSupportedText
        {
            get => _notSupportedText;
            set => SetProperty(ref _notSupportedText, value);
        }

        public bool IsSessionRunning
        {
            get => _isSessionRunning;
            private set
            {
                // RunningSessionLabel is notified here and from ConnectionStatus, though its text
                // depends only on the connection status.
                if (SetProperty(ref _isSessionRunning, value, NotifyUIView))
                {
                    NotifyPropertyChanged(nameof(RunningSessionLabel));
                }
            }
        }

        public string RunningSessionLabel
        {
            get
            {
                // Gives the disconnected text whenever the status is anything other than OnLine.
                return isVisibleConnectionStatus ? Language.Localization.Disconnected : Language.Localization.InSessionLabel;
            }
        }

        public bool IsGoodState
        {
            get => _isGoodState;
            set => SetProperty(ref _isGoodState, value, NotifyUIView);
        }

        public bool CompressionInactivity
        {
            get => _compressionInactivity;
            set => SetProperty(ref _compressionInactivity, value, NotifyUIView);
        }

        public ILimits CompressionRateLimits
        {
            get => _compressionRateLimits;
            set => SetProperty(ref _compressionRateLimits, value);
        }
        public int CompressionRateValue
        {
            get => _compressionRateValue;
            set
            {
                if (SetProperty(ref _compressionRateValue, value))
                {
                    // The range is inclusive: with limits 100–120, rates of 100 and 120 are good
                    // and 99 and 121 are not. IsGoodState is recomputed only when the value
                    // changes.
                    if (CompressionRateValue >= CompressionRateLimits.LowerLimit && CompressionRateValue <= CompressionRateLimits.UpperLimit)
                    {
                        IsGoodState = true;
                    }
                    else
                    {
                        IsGoodState = false;
                    }
                }
            }
        }

        public LearnerConnectionStatus ConnectionStatus
        {
            get
            {
                return _connectionStatus;
            }
            set
            {
                if (SetProperty(ref _connectionStatus, value))
                {
                    NotifyPropertyChanged(nameof(isVisibleConnectionStatus));
                    NotifyPropertyChanged(nameof(RunningSessionLabel));
                }
            }
        }

        public bool isVisibleConnectionStatus
        {
            get
            {
                return ConnectionStatus != LearnerConnectionStatus.OnLine;
            }
        }

        public event EventHandler<int> HintsRequested;

        private int HintsIndex { get; set; }

        public bool ShowHints
        {
            get => _showHints;
            set
            {
                // Assigning the current value does nothing. Turning hints on shows the first hint
                // at once.
                if (_showHints != value)
                {
                    if (!value)
                    {
                        ((IDisposable)_hintsView).Dispose();
                    }
                    SetProperty(ref _showHints, value);
                    if (_showHints)
                    {
                        ShowNextHints();
                    }
                }
            }
        }

        public View HintsView
        {
            get => _hintsView;
            set => SetProperty(ref _hintsView, value);
        }

        public DelegateCommand OnNextHints => new DelegateCommand(ShowNextHints);

        public string HintsNavigationText
        {
            get
            {
                // The third and last hint gets the got-it text; earlier ones get the next text.
                return HintsIndex != 3 ? Language.Localization.OKNext : Language.Localization.OkGotIt;
            }
        }

        /// <summary>
        /// Starting from HintsIndex 0, three calls raise HintsRequested with 1, 2 and 3, and a
        /// fourth call hides hints and clears HintsView. The index is never reset, so the hints run
        /// through at most once per view model instance.
        /// </summary>
        private void ShowNextHints()
        {
            if (HintsIndex >= 3)
            {
                ShowHints = false;
                HintsView = null;
            }
            else
            {
                HintsIndex++;
                NotifyPropertyChanged(nameof(HintsNavigationText));
                HintsRequested?.Invoke(this, HintsIndex);
            }
        }

        public bool EnableBorder => BorderColor != Color.Transparent;

        /// <summary>
        /// Passed to SetProperty as the change callback for the properties behind the border and
        /// labels, so their computed bindings refresh.
        /// </summary>
        private void NotifyUIView()
        {
            NotifyPropertyChanged(nameof(EnableBorder));
            NotifyPropertyChanged(nameof(BorderColor));
            NotifyPropertyChanged(nameof(EnableCompressionRateLabel));
            NotifyPropertyChanged(nameof(EnableCompressionInactivity));
        }

        /// <summary>
        /// Coloured only while a supported session is running and not inactive. The border is
        /// orange when the rate is outside the limits and green when inside: 95 gives orange, 110
        /// gives green.
        /// </summary>
        public Color BorderColor
        {
            get
            {
                if (IsSessionRunning && SessionTypeSupported && !CompressionInactivity)
                {
                    if (!IsGoodState)
                    {
                        return DebriefStyle.Colors.DigitalManikinOrangeBorderColor;
                    }
                    else
                    {
                        return DebriefStyle.Colors.DigitalManikinGreenBorderColor;
                    }
                }
                else
                {
                    return Color.Transparent;
                }
            }
        }

        public bool EnableCompressionInactivity => IsSessionRunning && SessionTypeSupported && CompressionInactivity;

        /// <summary>
        /// The rate label shows for supported types unless the inactivity message is showing.
        /// Before a session starts, EnableCompressionInactivity is false, so the label shows.
        /// </summary>
        public bool EnableCompressionRateLabel => SessionTypeSupported && !EnableCompressionInactivity;

        public string DebugData
        {
            get => _debugData;
            set => SetProperty(ref _debugData, value);
        }
    }
}
