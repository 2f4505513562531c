/*
 * Drives a learner's live session with one chosen manikin. Bluetooth packets from that device go
 * to the data manager, which fills a single feedback cell, and each change in that cell's
 * improvement hint is pushed to the learner service. Instructor events from the learner service
 * start and stop sessions and end the class. While a session runs, a timer sends an intermediate
 * score every ten seconds, and a stop builds the final score and opens the results page.
 * InitAndStart binds events on navigation and resume, and StopCommunication unbinds them on sleep,
 * quit or leaving.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Input;
using JsonEvents.CPREvents.DataModel;
using Zalrevel.PCL.Bluetooth.BLE;
using Microsoft.AspNetCore.SignalR.Client;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using QCPR.AdvertisedData.Scoring.Context;
using QCPR.AdvertisedData.Scoring.DataCollection;
using Zalrevel.PCL.Common.Helpers;
using Plugin.Connectivity;
using QCPR.AdvertisedData.Scoring.Feedback;
using QCPR.AdvertisedData.Scoring.Records;
using QCPRClassroom.Args;
using QCPRClassroom.Constants;
using QCPRClassroom.Enums;
using QCPRClassroom.Helpers;
using QCPRClassroom.Interfaces;
using QCPRClassroom.Language;
using QCPRClassroom.Models.LearnerMessages;
using QCPRClassroom.Models.SignalrData;
using QCPRClassroom.Resolvers;
using QCPRClassroom.Settings;
using QCPRClassroom.Utils;
using QCPRClassroom.ViewModels.MainPage;
using Xamarin.Forms;

using Xamarin.Essentials;

namespace QCPRClassroom.ViewModels.LearnerSection
{
    /// <summary>
    /// View Model that handles scanning of manikin and sending data to Instructor 
    /// </summary>
    public class LearnerManikinPageViewModel : AScanningViewModel
    {
        /// <summary>
        /// Read from the learner service on every get, so the name is not held here.
        /// </summary>
        public string LearnerName => _learnerService.LearnerName;

        private bool _isSessionRunning;
        public bool IsSessionRunning
        {
            get
            {
                return _isSessionRunning;
            }
            // Also raises a change for RunningSessionLabel, so bound views read the label again
            // whenever a session starts or stops.
            private set
            {
                if (SetProperty(ref _isSessionRunning, value))
                {
                    NotifyPropertyChanged(nameof(RunningSessionLabel));
                }
            }
        }

        /// <summary>
        /// Shows the disconnected text whenever ConnectionStatus is anything other than good,
        /// whether or not a session is running; otherwise it shows the in-session text.
        /// </summary>
        public string RunningSessionLabel => isVisibleConnectionStatus ? Localization.Disconnected : Localization.InSessionLabel;

        /// <summary>
        /// Using this, to check whether the Sensor is running or not
        /// </summary>
        private bool _sensorIsTurnedOff = true;

        public bool SensorIsTurnedOff
        {
            get => _sensorIsTurnedOff;
            set => SetProperty(ref _sensorIsTurnedOff, value);
        }

        private bool _isGoodState;

        public bool IsGoodState
        {
            get => _isGoodState;
            set => SetProperty(ref _isGoodState, value);
        }

        private string _hintForImprovementMessage;

        public string HintForImprovementMessage
        {
            get => _hintForImprovementMessage;
            set => SetProperty(ref _hintForImprovementMessage, value);
        }

        /// <summary>
        /// Assigned once in the constructor; every instructor event, hint and result passes through
        /// it.
        /// </summary>
        private ILearnerService _learnerService;
        /// <summary>
        /// Set only by SelectManikin; HandlePackage drops every packet whose device ID differs, and
        /// every packet while this is null.
        /// </summary>
        private IDevice _selectedManikin;
        private IPermissionService _permissionService;

        /// <summary>
        /// Timer used to send intermediate results to instructor
        /// </summary>
        private Timer _resultTimer;

        /// <summary>
        /// Written only when an intermediate send returns false, together with
        /// _lastSentBiggestFlaw.
        /// </summary>
        private int _lastSentResult;
        private HintOfImprovement _lastSentBiggestFlaw = HintOfImprovement.Unknown;

        /// <summary>
        /// Latest intermediate result built by a timer tick. StartSession resets it to null and
        /// EndSessionAsync hands it to the results page, so it is still null there if no tick saw
        /// activity.
        /// </summary>
        private LearnerResultData _intermediateResult;
        /// <summary>
        /// Last hint seen by HandleHint; null makes the next non-null hint from the cell be sent.
        /// </summary>
        private HintOfImprovement? _lastSentHint;
        private LearnerConnectionStatus _connectionStatus;

        public LearnerManikinPageViewModel(INavigationService navigationService, IPageDialogService dialogService, IAnalyticsService analyticsService, IDependencyService dependencyService, IPopupService popupService, ISettingsService settingsService, IDataManagerResolver dataManagerResolver, ILearnerService learnerService, IPermissionService permissionService, IGeolocationService geolocationService)
                                               : base(navigationService, dialogService, analyticsService, popupService, settingsService, dataManagerResolver, dependencyService, geolocationService, learnerService)
        {
            // Any exception during setup is logged under LS006 and not rethrown.
            try
            {
                _learnerService = learnerService;

                SetLearnerLocation();

                // The device type is sent on a background task, so the constructor does not wait
                // on the network; a failure is shown as a dialog and not thrown.
                Task.Run(async () =>
                {
                    try
                    {
                        await _learnerService.SetDeviceType(GetDeviceTypeApiData(QCPRClassroom.Enums.DeviceType.LittleAnne));
                    }
                    catch (Exception ex)
                    {
                        LogErrorAndShowDialog("Error while sending device type to the server. Please check your internet connection", "Error setting device type", ex);
                    }
                });

                // Only the interval is set here; the Elapsed handler is attached and the timer
                // started by StartSession, or by OnResume while a session runs.
                _resultTimer = new Timer
                {
                    Interval = TimeSpan.FromSeconds(10).TotalMilliseconds
                };

                // The label starts from default(SessionType); SessionType itself is read from the
                // learner service later, in InitAndStart.
                SessionTypeLabelResolved = AccessabilityHelper.SessionTypeToHelpText(default(SessionType), true);

                // Scanning and service events stop before leaving, and the select page receives
                // the ReselectingManikin flag.
                GoBackToSelectManikinCommand = new Command(async () =>
                {
                    StopCommunication();

                    var navigationParameters = new NavigationParameters();
                    navigationParameters.Add("ReselectingManikin", true);

                    await NavigationService.NavigateAsync(NavigationConstants.LearnerSelectManikinPage, navigationParameters);
                });
            }
            catch (Exception ex)
            {
                Log.Error("Learner manikin page view model constructor.",ex, "LS006");
            }   
        }

        /// <summary>
        /// The getter builds a new command on each read. After confirmation the timer is detached
        /// and stopped first, so no intermediate result is sent while the learner leaves the class
        /// and disconnects.
        /// </summary>
        public DelegateCommand QuitCommand => new DelegateCommand(async () =>
        {
            var quit = await DialogService.DisplayAlertAsync("Are you sure you want to quit?", "You will leave the class you are participating in.", "Quit", "Cancel");
            if (quit)
            {
                try
                {
                    _resultTimer.Elapsed -= ResultTimerElapsedAsync;
                    _resultTimer.Stop();

                    StopCommunication();

                    await _learnerService.LeaveClass();
                    await _learnerService.Disconnect();

                    await NavigationService.GoBackToRootAsync();
                }
                catch (Exception ex)
                {
                    Log.Error("Quit from learner session page",ex, "LS001");
                }
            }
        });

        public ICommand GoBackToSelectManikinCommand { get; }

        /// <summary>
        /// A type change from the instructor is applied only between sessions, so a running session
        /// keeps the type it started with.
        /// </summary>
        private void SessionTypeChanged(object sender, EventArgs e)
        {
            if (!IsSessionRunning)
            {
                SessionType = _learnerService.ClassSessionType;
            }
        }

        private void SessionStartedByInstructor(object sender, EventArgs e)
        {
            IsSessionRunning = true;
            StartSession();
        }

        /// <summary>
        /// Ignored unless a session is running, so a repeated stop does not end it twice. The timer
        /// stops before the final result is built, so no intermediate send follows it.
        /// EndSessionAsync is not awaited, so this handler returns before the results page opens.
        /// </summary>
        private void SessionStoppedByInstructor(object sender, EventArgs e)
        {
            if (IsSessionRunning)
            {
                _resultTimer.Elapsed -= ResultTimerElapsedAsync;
                _resultTimer.Stop();

                IsSessionRunning = false;
                EndSessionAsync();
            }
        }

        public override void OnResume()
        {
            try
            {
                base.OnResume();

                // A hub connection dropped while the app was in the background is reconnected
                // before events are bound again.
                if (_learnerService.ConnectionState.Equals(HubConnectionState.Disconnected))
                {
                    _learnerService.Connect(true);
                }

                // Not awaited; it binds the service events again, runs ClearAndStart, and starts a
                // session if the learner service reports one as started.
                InitAndStart(false);

                _learnerService.IsAppInBackground = false;

                // The handler is removed before it is added, so resuming never attaches it twice
                // and a running session keeps sending intermediate results.
                if (IsSessionRunning)
                {
                    _resultTimer.Elapsed -= ResultTimerElapsedAsync;
                    _resultTimer.Stop();
                    _resultTimer.Elapsed += ResultTimerElapsedAsync;
                    _resultTimer.Start();
                }
            }
            catch (Exception ex)
            {
                Log.Error("Learner manikin page OnResume",ex, "LS004");
            }
        }

        /// <summary>
        /// Scanning and service events stop and the timer is detached while in the background;
        /// OnResume restarts each of these.
        /// </summary>
        public override void OnSleep()
        {
            StopCommunication();

            _learnerService.IsAppInBackground = true;

            _resultTimer.Elapsed -= ResultTimerElapsedAsync;
            _resultTimer.Stop();

            base.OnSleep();
        }

        private void ClassEndedByInstructor(object sender, EventArgs e)
        {
            // The handler returns at once; NavigateToRootPage runs later on the main thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                NavigateToRootPage();
            });
        }

        private void NavigateToRootPage()
        {
            try
            {
                // Disconnect and GoBackToRootAsync are not awaited, so this try only catches
                // exceptions raised before their first await.
                StopCommunication();
                _learnerService.Disconnect();

                NavigationService.GoBackToRootAsync();
            }
            catch (Exception ex)
            {
                Log.Error("Class ended by instructor", ex, "LS002");
            }
        }

        /// <summary>
        /// Called by the instructor start event and by InitAndStart. Clearing _intermediateResult
        /// and _lastSentHint makes the results page and the hint stream cover only this session.
        /// The timer handler is removed before it is added, so repeated starts leave one
        /// subscription.
        /// </summary>
        private void StartSession()
        {
            // SetClassStatus clears this flag again only when the data manager holds no tests.
            Settings.Settings.IsClassInProgress = true;
            IsSessionRunning = true;

            _intermediateResult = null;
            _newDataManager.StartTest(SessionType);

            _lastSentHint = null;

            NotifyUpdateCells();

            _resultTimer.Elapsed -= ResultTimerElapsedAsync;
            _resultTimer.Stop();
            _resultTimer.Elapsed += ResultTimerElapsedAsync;
            _resultTimer.Start();
        }

        /// <summary>
        /// Timer tick function, that sends the intermediate result to instructor.
        /// </summary>
        private async void ResultTimerElapsedAsync(object sender, ElapsedEventArgs e)
        {
            // Runs on a thread-pool thread every ten seconds while the timer is started. All work
            // is inside try because an exception leaving an async void handler cannot be caught by
            // the caller.
            try
            {
                var cacheData = _newDataManager.GetIntermediateSummaryOfOngoingSubSession();
                // A tick with no recorded activity sends nothing and leaves _intermediateResult
                // unchanged.
                if (!cacheData.AnyActivity)
                {
                    return;
                }

                // Only the first individual result is used; this page follows one selected
                // manikin.
                var intermediateResult = cacheData.IndividualResults.First();

                // BiggestFlaw is nullable; the pattern matches only when it has a value, and
                // otherwise Unknown is used.
                var hintOfImprovement = intermediateResult.BiggestFlaw is HintOfImprovement hintRawData
                    ? intermediateResult.BiggestFlaw.Value
                    : HintOfImprovement.Unknown;

                // A missing flaw with a score of exactly 100 is reported as Perfect. For example,
                // flaw null with score 100 gives Perfect, while flaw null with score 85 stays
                // Unknown.
                if (hintOfImprovement == HintOfImprovement.Unknown)
                {
                    if ((int)intermediateResult.CprScore == 100)
                    {
                        hintOfImprovement = HintOfImprovement.Perfect;
                    }
                }

                // Unlike the final result built in EndSessionAsync, this one is created with a
                // trailing true argument.
                _intermediateResult = LearnerResultData.Create(_learnerService.ClassroomId, _learnerService.LearnerId,
                    (int)intermediateResult.CprScore, hintOfImprovement, intermediateResult.Compressions, LearnerLocation, true);

                // When the retrying send returns false, the score and flaw go into _lastSentResult
                // and _lastSentBiggestFlaw and a timeout is logged; a true return changes neither.
                if (await _learnerService.SendSessionResultWithRetry(_intermediateResult) == false)
                {
                    _lastSentResult = (int)intermediateResult.CprScore;
                    _lastSentBiggestFlaw = hintOfImprovement;
                    // Log the fact that we fail to send intermediate result.
                    Log.Error("Timeout - Fail to send intermediate result to server.", exception: null, "sendintermediateresults01");
                }
            }
            catch (Exception ex)
            {
                Log.Error("Fail to send intermediate result from manikin", ex, "failure_intermediate_result");
            }
        }

        /// <summary>
        /// Stops the test and turns the recording into the final result. There are three no-score
        /// cases: no recording, no activity, or a score below 1 with no Hint1. Each one logs, shows
        /// an error, updates the class flag through SetClassStatus, sends a No Result event and
        /// returns without navigating.
        /// </summary>
        private async Task EndSessionAsync()
        {
            try
            {
                IsSessionRunning = false;
                _newDataManager.StopTest();

                if (_newDataManager.LatestRecordingDto == null)
                {
                    Log.Error($"Test session is not saved. No data received from the manikins", new Exception($"Test session is not saved. No data received from the manikins"), "NoRecordingDataError");
                    _popupService.ShowErrorPopupAsync("Not able to provide score. No activity registered", "NoRecordingDataError", true);
                    SetClassStatus();
                    SendEventHubEndClass("LearnerManikinPage", "LearnerManikinPage", "Session Ended", "No Result");
                    return;
                }

                var cacheData = _newDataManager.LatestRecordingDto;

                if (!cacheData.AnyActivity)
                {
                    Log.Error($"Test session is not saved. No data received from the manikins", new Exception($"Test session is not saved. No data received from the manikins"), "NoActivity");
                    _popupService.ShowErrorPopupAsync("Not able to provide score. No activity registered", "NoActivity", true);
                    SetClassStatus();
                    SendEventHubEndClass("LearnerManikinPage", "LearnerManikinPage", "Session Ended", "No Result");
                    return;
                }

                var cacheResult = cacheData.IndividualResults.First();

                // For example, recorded activity with score 0 and Hint1 null is treated as a
                // calculation error, while score 0 with Hint1 set still reaches the results page.
                if (cacheData.AnyActivity && cacheResult.CprScore < 1 && cacheData.Hint1 == null)
                {
                    LogErrorAndShowDialog("Something went wrong in score calculation", "ScoreCalculationError", new Exception("Something went wrong in score calculation"));
                    SetClassStatus();
                    SendEventHubEndClass("LearnerManikinPage", "LearnerManikinPage", "Session Ended", "No Result");
                    return;
                }

                // The flaw is derived as in the timer tick: a missing flaw becomes Unknown, and
                // then Perfect when the score is exactly 100.
                var hintOfImprovement = HintOfImprovement.Unknown;
                var cacheHintOfImprovement = cacheResult.BiggestFlaw;
                if (cacheHintOfImprovement != null)
                {
                    hintOfImprovement = cacheHintOfImprovement.Value;
                }


                if (hintOfImprovement == HintOfImprovement.Unknown)
                {
                    if ((int)cacheResult.CprScore == 100)
                    {
                        hintOfImprovement = HintOfImprovement.Perfect;
                    }
                }

                try
                {
                    // Unknown is logged but still sent; only an exception stops the navigation.
                    if (hintOfImprovement == HintOfImprovement.Unknown)
                    {
                        Log.Error("Sending unknown as biggest flaw. This should not happen", new Exception("Sending unknown as biggest flaw. This should not happen"), "HintUnknownError");
                    }
                    LearnerResultData resultData = LearnerResultData.Create(_learnerService.ClassroomId, _learnerService.LearnerId,
                             (int)cacheResult.CprScore, hintOfImprovement, cacheResult.Compressions, LearnerLocation);
                    // Scanning and service events stop before the results page opens, so later
                    // packets and instructor events no longer reach this view model.
                    StopCommunication();
                    // Navigation is posted to the main thread. The results page receives the final
                    // result and the last intermediate result, which may be null.
                    MainThread.BeginInvokeOnMainThread(async () =>
                    {
                        var navigationParameters = new NavigationParameters();
                        navigationParameters.Add(NavigationParametersConstants.EndSessionInitialParameters_EndResult, resultData);
                        navigationParameters.Add(NavigationParametersConstants.EndSessionInitialParameters_IntermediateSummary, _intermediateResult);

                        await NavigationService.NavigateAsync(NavigationConstants.Results, navigationParameters);
                    });
                }
                catch (Exception ex)
                {
                    // A failure while building the result or queuing navigation is logged and
                    // reported as No Result without a dialog; the outer catch also shows a dialog.
                    Log.Error(ex.Message, ex, "ERROR_SENDING_SCORE_01");
                    SendEventHubEndClass("LearnerManikinPage", "LearnerManikinPage", "Session Ended", "No Result");
                }
            }
            catch (Exception exception)
            {
                LogErrorAndShowDialog("Error while ending session", "Error01", exception);
                SendEventHubEndClass("LearnerManikinPage", "LearnerManikinPage", "Session Ended", "No Result");
            }
        }

        /// <summary>
        /// Serializes one user-interaction event with the given page, element, interaction type and
        /// value, and hands the JSON to EventHubManager. Every call in this class passes the same
        /// end-of-session No Result values.
        /// </summary>
        private void SendEventHubEndClass(string pageName, string buttonName, string interactionType, string value)
        {
            EventHubManager.LogEvents(
               Serialize.ToJson(
                   new Event(EventHubManager.EventCommonProperties, JsonEvents.CPREvents.Enums.EventType.UserInteraction)
                   {
                       Data =
                       {
                           UserInteractionData = new UserInteractionData
                           {
                               PageContext = pageName,
                               PageElementName = buttonName,
                               TransitionData = new TransitionData
                               {
                                   InteractionType = interactionType,
                                   Value = value
                               },
                           },
                       }
                   }
           )
       );
        }

        private void SetClassStatus()
        {
            // The flag is cleared only when no test has been kept; with one or more tests it stays
            // set.
            if(Settings.Settings.IsClassInProgress && _newDataManager.Tests.Count == 0)
            {
                Settings.Settings.IsClassInProgress = false;
            }
        }

        protected override void UpdateCountOfSessions()
        {
            // Intentional blank, as this does not exist in this flavor.
        }

        protected override void NewDataManager_FoundManikinWithOutdatedFirmware(object sender, IFeedbackCellData e)
        {
            // Intentional blank, as this case is not covered, within this flavor
        }

        /// <summary>
        /// Every packet that passes the filter is handed to HandlePackage.
        /// </summary>
        protected override ObservableBLEAdapter GetObservableBleAdapter() =>
            new ObservableBLEAdapter(
                adapter: _adapter,
                filter: ObservableBLEAdapter.FilterDisregardingManikinNumber,
                newPackageForDevice: HandlePackage);

        private void HandlePackage(DeviceDiscoveredEventArgs obj)
        {
            try
            {
                // Packets from other devices, and any packet before a manikin is selected, are
                // ignored.
                if (_selectedManikin != null && obj.Device.ID == _selectedManikin.ID)
                {
                    // The first packet after SelectManikin clears the cells creates the single
                    // cell, named from the device's manufacturer data; later packets reuse it.
                    if (FeedbackCells.Count == 0)
                    {
                        FeedbackCells.Clear();
                        FeedbackCells.Add(new ClassroomFeedbackCell { Name = obj.Device.ManufacturerData.DeviceName });
                    }

                    var sensorDatum = new ClassroomSensor(obj);
                    // ProcessData updates the cells from the packet, and the hint is then read
                    // from the first cell.
                    _newDataManager.ProcessData(sensorDatum, FeedbackCells);

                    HandleHint(FeedbackCells.First());
                }
            }
            catch (Exception ex)
            {
                // A failing packet is only logged at debug level, and the next packet is processed
                // normally.
                Log.Debug(ex);
            }
        }

        private void HandleHint(ClassroomFeedbackCell classroomFeedbackCell)
        {
            // Only a change is acted on. For example, hints A, A, B send A and then B; hints A,
            // null, A send A, nothing, then A again, because the null was stored.
            if (_lastSentHint != classroomFeedbackCell.HintOfImprovement)
            {
                _lastSentHint = classroomFeedbackCell.HintOfImprovement;

                if (_lastSentHint != null)
                {
                    _learnerService.SetHintOfImprovement(GetHintOfImprovementApiData(_lastSentHint.Value));
                }
            }
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            try
            {
                base.OnNavigatedTo(parameters);

                SelectManikin(parameters);

                // When this flag is set, a session starts at once even if the learner service does
                // not report one as started.
                var shouldStartSession = parameters.GetValue<bool>(NavigationParametersConstants.NavigatedFromResultShouldStartSession);

                // Not awaited, so exceptions raised after its first await are not caught here.
                InitAndStart(shouldStartSession);
            }
            catch (Exception ex)
            {
                Log.Error("On NavigatedTo of Learner manikin page",ex, "LS003");
            }
        }

        private void BindLearnerService()
        {
            // Each handler is removed before it is added, so calls from both OnNavigatedTo and
            // OnResume leave one subscription per event.
            _learnerService.ClassEndedByInstructor -= ClassEndedByInstructor;
            _learnerService.ClassEndedByInstructor += ClassEndedByInstructor;

            _learnerService.SessionStartedByInstructor -= SessionStartedByInstructor;
            _learnerService.SessionStartedByInstructor += SessionStartedByInstructor;

            _learnerService.SessionStoppedByInstructor -= SessionStoppedByInstructor;
            _learnerService.SessionStoppedByInstructor += SessionStoppedByInstructor;

            _learnerService.SessionTypeChanged -= SessionTypeChanged;
            _learnerService.SessionTypeChanged += SessionTypeChanged;

            _learnerService.ConnectionStateUpdated -= _learnerService_ConnectionStateUpdated;
            _learnerService.ConnectionStateUpdated += _learnerService_ConnectionStateUpdated;
        }

        private void _learnerService_ConnectionStateUpdated(object sender, LearnerConnectionStatusArgs e)
        {
            // Setting ConnectionStatus also refreshes isVisibleConnectionStatus and
            // RunningSessionLabel.
            ConnectionStatus = e.Status;
        }

        private void UnbindLearnerService()
        {
            // Removes the five handlers that BindLearnerService adds; called through
            // StopCommunication.
            _learnerService.SessionStoppedByInstructor -= SessionStoppedByInstructor;
            _learnerService.SessionStartedByInstructor -= SessionStartedByInstructor;
            _learnerService.ClassEndedByInstructor -= ClassEndedByInstructor;
            _learnerService.SessionTypeChanged -= SessionTypeChanged;
            _learnerService.ConnectionStateUpdated -= _learnerService_ConnectionStateUpdated;
        }

        private async Task InitAndStart(bool startSession)
        {
            // Cleared so the current hint is sent again once events are bound again.
            _lastSentHint = null;

            BindLearnerService();

            await ClearAndStart();

            // ChooseLiveFeedback receives the SessionType held before this call; the value from
            // the learner service is assigned on the next line.
            _newDataManager.ChooseLiveFeedback(SessionType, Settings.Settings.ScoreThreshold);

            SessionType = _learnerService.ClassSessionType;

            // A session starts when the caller asks for one or when the learner service already
            // reports one as started.
            if (startSession || _learnerService.ClassSessionStatus == SessionStatus.Started)
            {
                StartSession();
            }
        }

        private void SelectManikin(INavigationParameters parameters)
        {
            var selectedManikin = parameters.GetValue<IDevice>(NavigationParametersConstants.ManikinSelectedPageParameters);

            // Without a manikin parameter, the previous selection and cells are kept. A new
            // selection clears the cells so HandlePackage builds one for the new device.
            if (selectedManikin != null)
            {
                FeedbackCells.Clear();
                _selectedManikin = selectedManikin;
            }
        }

        private void StopCommunication()
        {
            // Errors from unbinding or stopping the scan are logged under LS005 and not rethrown,
            // so callers go on to navigate.
            try
            {
                UnbindLearnerService();
                StopScanning();
            }
            catch (Exception ex)
            {
                Log.Error("Initialise and start communication", ex, "LS005");
            }
        }

        public LearnerConnectionStatus ConnectionStatus
        {
            get => _connectionStatus;
            set
            {
                // A change also notifies the two properties derived from it.
                if (SetProperty(ref _connectionStatus, value))
                {
                    NotifyPropertyChanged(nameof(isVisibleConnectionStatus));
                    NotifyPropertyChanged(nameof(RunningSessionLabel));
                }
            }
        }

        /// <summary>
        /// True for every status other than good; RunningSessionLabel uses the same test.
        /// </summary>
        public bool isVisibleConnectionStatus => ConnectionStatus != LearnerConnectionStatus.good;
    }
}
