/*
 * Drives the page shown after a learner's session. On navigation it reads the end result and the
 * intermediate summary from the navigation parameters. It then sends the result through the
 * learner service with retry, and fills in score, stars, hint image and text, and training mode.
 * These come from the sent result, or from the intermediate summary when the send failed. While
 * the page is visible it listens for instructor and connection events, detaching on disappearing
 * or sleep and reattaching on resume. Done and an instructor-started session navigate back with a
 * start-session flag. Class end and Quit disconnect and return to the root page.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Zalrevel.PCL.Common.Helpers;
using QCPR.AdvertisedData.Scoring.Feedback;
using QCPR.AdvertisedData.Scoring.Records.Dtos;
using QCPRClassroom.Args;
using QCPRClassroom.Constants;
using QCPRClassroom.Enums;
using QCPRClassroom.Interfaces;
using QCPRClassroom.Language;
using QCPRClassroom.Models.LearnerMessages;
using QCPRClassroom.Models.SignalrData;
using QCPRClassroom.Utils;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;
using SessionType = QCPR.AdvertisedData.Scoring.Context.SessionType;

namespace QCPRClassroom.ViewModels.Results
{
    public class ResultsPageViewModel : ViewModelExtended
    {
        private int _score;
        private string _hintImage;
        private string _hintText;
        /// <summary>
        /// Shows the compressions-only text until a result sets the mode from the class session
        /// type.
        /// </summary>
        private string _trainingMode = Localization.compressionsOnly;
        private bool _initialized;
        private bool _isSendingResults;
        /// <summary>
        /// Records whether the three handlers are attached, so UnbindLearnerService detaches them
        /// only once.
        /// </summary>
        private bool _isBindedService;
        private readonly ILearnerService _learnerService;
        private LearnerConnectionStatus _connectionStatus;

        public int Score
        {
            get => _score;
            set
            {
                SetProperty(ref _score, value);
                // StarText is computed from Score, so every Score assignment also announces a
                // StarText change.
                NotifyPropertyChanged(nameof(StarText));
            }
        }

        public string TrainingMode
        {
            get => _trainingMode;
            set => SetProperty(ref _trainingMode, value);
        }

        public string HintImage
        {
            get => _hintImage;
            set => SetProperty(ref _hintImage, value);
        }

        public string HintText
        {
            get => _hintText;
            set => SetProperty(ref _hintText, value);
        }

        /// <summary>
        /// Write-only. A null value returns early and leaves the previous image and text in place.
        /// Any other value sets both through the two mapping methods below.
        /// </summary>
        public HintOfImprovement? Hint
        {
            set
            {
                if (value == null)
                {
                    return;
                }
                
                HintImage = HintToSource(value);
                HintText = HintToText(value);
            }
        }

        public bool Initialized
        {
            get => _initialized;
            set => SetProperty(ref _initialized, value);
        }

        public bool IsSendingResults
        {
            get => _isSendingResults;
            set => SetProperty(ref _isSendingResults, value);
        }

        public string StarText => GenerateStars();

        public ICommand QuitCommand { get; }
        public ICommand DoneCommand { get; }

        public LearnerResultData LearnerResultData { get; set; }

        public LearnerResultData IntermediateSummary { get; set; }

        public IndividualResultDto IndividualResultDto { get; set; }

        public LearnerConnectionStatus ConnectionStatus
        {
            get => _connectionStatus;
            set
            {
                // Visibility is re-announced only when SetProperty reports that the status
                // actually changed.
                if (SetProperty(ref _connectionStatus, value))
                {
                    NotifyPropertyChanged(nameof(isVisibleConnectionStatus));
                }
            }
        }

        /// <summary>
        /// True for every status except Connected.
        /// </summary>
        public bool isVisibleConnectionStatus => ConnectionStatus != LearnerConnectionStatus.Connected;

        public ResultsPageViewModel(INavigationService navigationService,
                                    IPageDialogService dialogService,
                                    IAnalyticsService analyticsService,
                                    IPopupService popupService,
                                    IGeolocationService geolocationService,
                                    ILearnerService learnerService) : base(navigationService, dialogService, analyticsService, popupService, geolocationService, learnerService)
        {
            _learnerService = learnerService;
            QuitCommand = new DelegateCommand(Quit);
            DoneCommand = new DelegateCommand(() => { NavigateToSession(); });
        }

        /// <summary>
        /// Thresholds are checked from the top down. A score of 100 gives three stars, 85–99 two,
        /// 75–84 one, and anything lower an empty string. For example, 90 fails the first test and
        /// passes the second, giving "star star".
        /// </summary>
        private string GenerateStars()
        {
            if (Score == 100) return "star star star";
            if (Score >= 85) return "star star";
            if (Score >= 75) return "star";
            return string.Empty;
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            
            // Handlers are attached before the parameters are read, so instructor and connection
            // events are handled while the results are still being sent.
            BindLearnerService();

            // Update values
            LearnerResultData = (LearnerResultData) parameters[NavigationParametersConstants.EndSessionInitialParameters_EndResult];
            IntermediateSummary = (LearnerResultData) parameters[NavigationParametersConstants.EndSessionInitialParameters_IntermediateSummary];

            // The task is discarded, and the method catches its own exceptions and clears
            // IsSendingResults in finally.
            _ = SendResultsToServerAndUpdateUiAsync();
        }

        private async void ClassEndedByInstructor(object sender, EventArgs e)
        {
            try
            {
                // Disconnects before navigating to the root page. A failure in either call is only
                // logged, and the page stays where it is.
                await _learnerService.Disconnect();
                await NavigationService.GoBackToRootAsync();
            }
            catch (Exception ex)
            {
                Log.Error("Class ended by Instructor", ex, "LR002");
            }
        }

        public override void OnAppearing()
        {
            base.OnAppearing();
        }

        private async Task SendResultsToServerAndUpdateUiAsync()
        {
            try
            {
                // Initialized is set before the send starts, and nothing in this class ever clears
                // it.
                Initialized = true;
                IsSendingResults = true;

                var successfulSend = await _learnerService.SendSessionResultWithRetry(LearnerResultData);

                // A failed send with no intermediate summary leaves nothing to show. The method
                // shows the error popup, logs a "No Result" event and returns, leaving score, hint
                // and mode at their previous values; finally still clears IsSendingResults.
                if (!successfulSend && IntermediateSummary == null)
                {
                    LogErrorAndShowDialog("No score to display", "No score to display", new Exception("NoScoreToDisplay"));
                    SendEventHubEndClass("ResultsPage", "ResultsPage", "Session Ended", "No Result");
                    return;
                }

                // Score and hint always come from the same source. For example, if the send fails
                // and the summary holds a score of 80, Score becomes 80 and StarText becomes
                // "star".
                Score = successfulSend ? LearnerResultData.Score : IntermediateSummary.Score;
                Hint = successfulSend ? LearnerResultData.MajorFlaw : IntermediateSummary.MajorFlaw;
                // The training mode comes from the learner service's current class session type,
                // not from the result data.
                TrainingMode = SessionTypeToText(_learnerService.ClassSessionType);
                SendEventHubEndClass("ResultsPage", "ResultsPage", "Session Ended", "Result");

            }
            catch (Exception ex)
            {
                // Any exception from the send or the UI updates lands here, is logged and shown
                // with code LR003, and is reported as "No Result".
                LogErrorAndShowDialog("Error while sending data to the server", "LR003", ex);
                SendEventHubEndClass("ResultsPage", "ResultsPage", "Session Ended", "No Result");
            }
            finally
            {
                IsSendingResults = false;
            }
        }

        /// <summary>
        /// Builds a user-interaction event from the page name, element name, interaction type and
        /// value. It serializes the event to JSON and hands the string to EventHubManager. The
        /// obsolete warning is suppressed only around UserInteractionData.
        /// </summary>
        private void SendEventHubEndClass(string pageName, string buttonName, string interactionType, string value)
        {
            var dataModelEvent = new JsonEvents.CPREvents.DataModel.Event(EventHubManager.EventCommonProperties, JsonEvents.CPREvents.Enums.EventType.UserInteraction)
            {
                Data = {
#pragma warning disable CS0618 // Type or member is obsolete
                    UserInteractionData = new JsonEvents.CPREvents.DataModel.UserInteractionData
                    {
                        PageContext = pageName,
                        PageElementName = buttonName,
                        TransitionData = new JsonEvents.CPREvents.DataModel.TransitionData
                        {
                            InteractionType = interactionType,
                            Value = value
                        }
                    }
#pragma warning restore CS0618 // Type or member is obsolete
                }
            };

            var jsonMessage = JsonEvents.CPREvents.DataModel.Serialize.ToJson(dataModelEvent);
            EventHubManager.LogEvents(jsonMessage);
        }

        public override void OnDisappearing()
        {
            base.OnDisappearing();
            // Detaches the handlers so instructor events are not handled while the page is hidden.
            UnbindLearnerService();
        }

        public override void OnSleep()
        {
            // Handlers are detached before the base sleep hook runs.
            UnbindLearnerService();
            base.OnSleep();
        }

        public override void OnResume()
        {
            base.OnResume();

            // Connect(true) is called only when the hub is not Connected, and its result is not
            // awaited.
            if (!_learnerService.ConnectionState.Equals(Microsoft.AspNetCore.SignalR.Client.HubConnectionState.Connected))
            {
                _learnerService.Connect(true);
            }

            // Reattaches the handlers that OnSleep removed.
            BindLearnerService();

            // The class session status is reset to Unknown on every resume.
            _learnerService.ClassSessionStatus = SessionStatus.Unknown;
        }

        private void BindLearnerService()
        {
            // Each handler is removed before it is added, because removing an absent handler does
            // nothing in C#. This way repeated binding from OnNavigatedTo and OnResume never
            // attaches a handler twice.
            _learnerService.SessionStartedByInstructor -= SessionStartedByInstructor;
            _learnerService.SessionStartedByInstructor += SessionStartedByInstructor;

            _learnerService.ClassEndedByInstructor -= ClassEndedByInstructor;
            _learnerService.ClassEndedByInstructor += ClassEndedByInstructor;

            _learnerService.ConnectionStateUpdated -= _learnerService_ConnectionStateUpdated;
            _learnerService.ConnectionStateUpdated += _learnerService_ConnectionStateUpdated;

            _isBindedService = true;
        }

        private void UnbindLearnerService()
        {
            // The flag makes repeated calls, for example OnSleep followed by OnDisappearing,
            // no-ops after the first.
            if (_isBindedService)
            {
                _isBindedService = false;

                _learnerService.SessionStartedByInstructor -= SessionStartedByInstructor;
                _learnerService.ClassEndedByInstructor -= ClassEndedByInstructor;
                _learnerService.ConnectionStateUpdated -= _learnerService_ConnectionStateUpdated;
            }
        }

        private void _learnerService_ConnectionStateUpdated(object sender, LearnerConnectionStatusArgs e)
        {
            ConnectionStatus = e.Status;
        }

        private void SessionStartedByInstructor(object sender, EventArgs e)
        {
            NavigateToSession(true);
        }

        /// <summary>
        /// Asks for confirmation first, and Cancel does nothing. On Quit the steps run in order:
        /// leave the class, disconnect, then go to the root page. An exception in any step stops
        /// the rest and is logged with LR001.
        /// </summary>
        private async void Quit()
        {
            var answer = await DialogService.DisplayAlertAsync("Are you sure you want to quit?", "You will leave the class you are participating in.", "Quit", "Cancel");

            if (answer)
            {
                try
                {
                    await _learnerService.LeaveClass();
                    await _learnerService.Disconnect();
                    await NavigationService.GoBackToRootAsync();

                }
                catch (Exception e)
                {
                    Log.Error("Quit from learner result page", e, "LR001");
                }
            }
        }

        private void NavigateToSession(bool startSession = false)
        {
            // Navigation is posted to the main thread, so this method returns before GoBackAsync
            // runs.
            Device.BeginInvokeOnMainThread(async () =>
            {
                var parameters = new NavigationParameters();
                // The flag tells the previous page whether to start a session. It is true when the
                // instructor started one and false for Done.
                parameters.Add(NavigationParametersConstants.NavigatedFromResultShouldStartSession, startSession);

                await NavigationService.GoBackAsync(parameters);
            });
        }

        /// <summary>
        /// Each pair of equivalent hint values shares one image. iOS gets a folder path and other
        /// platforms a flat resource name. A null hint, or one not listed such as
        /// INSUFFICIENCY_OF_COMPRESSIONS_OR_VENTILATIONS, falls through to the thumbs-up image.
        /// </summary>
        private string HintToSource(HintOfImprovement? hint)
        {
            if (hint != null)
            {
                switch ((HintOfImprovement)hint)
                {
                    // The scoring library's own hints, by the advice they give.
                    case HintOfImprovement.TooLowRate:
                    case HintOfImprovement.RATE_TOO_SLOW:
                        return Device.RuntimePlatform == Device.iOS ? "ZalsaNex/Active/Rate_too_slow.png" : "zalsanex_active_rate_too_slow.png";
                    case HintOfImprovement.TooHighRate:
                    case HintOfImprovement.RATE_TOO_FAST:
                        return Device.RuntimePlatform == Device.iOS ? "ZalsaNex/Active/Rate_too_fast.png" : "zalsanex_active_rate_too_fast.png";
                    case HintOfImprovement.TWO_VENTILATIONS_AND_30_COMPRESSIONS:
                    case HintOfImprovement.THIRTY_COMPRESSIONS_INSUFFICIENT_VENTILATIONS:
                        return Device.RuntimePlatform == Device.iOS ? "ZalsaNex/Active/Cpr_cycles.png" : "zalsanex_active_cpr_cycles.png";
                    case HintOfImprovement.THIRTY_COMPRESSIONS_TWO_VENTILATIONS_EXCESSIVE_INTERACTION_TIME:
                        return Device.RuntimePlatform == Device.iOS ? "ZalsaNex/Active/Cpr_cycles.png" : "zalsanex_active_cpr_cycles.png";
                    case HintOfImprovement.CompressDeeper:
                    case HintOfImprovement.DEPTH:
                        return Device.RuntimePlatform == Device.iOS ? "ZalsaNex/Active/Depth.png" : "zalsanex_active_depth.png";
                    case HintOfImprovement.IncompleteRelease:
                    case HintOfImprovement.RESIDUAL_LEANING:
                        return Device.RuntimePlatform == Device.iOS ? "ZalsaNex/Active/Release.png" : "zalsanex_active_release.png";
                    case HintOfImprovement.VentilationVolume:
                    case HintOfImprovement.TIDAL_VOLUME_EXCESSIVE:
                        return Device.RuntimePlatform == Device.iOS ? "ZalsaNex/Active/ventilation.png" : "zalsanex_active_ventilation.png";
                    case HintOfImprovement.HandPosition:
                    case HintOfImprovement.HAND_PLACEMENT:
                        return Device.RuntimePlatform == Device.iOS ? "ZalsaNex/Active/hand_placement.png" : "zalsanex_active_hand_placement.png";
                  
                }
            }

            return Device.RuntimePlatform == Device.iOS ? "ZalsaNex/Active/Thumbs_up.png" : "zalsanex_active_thumbs_up.png";
        }

        /// <summary>
        /// Most hint pairs share one localized text. INSUFFICIENCY_OF_COMPRESSIONS_OR_VENTILATIONS
        /// returns the literal "no data". A null hint or any unlisted value gives the YouDidPerfect
        /// text.
        /// </summary>
        private string HintToText(HintOfImprovement? hint)
        {
            if (hint != null)
            {
                switch ((HintOfImprovement)hint)
                {
                    // The scoring library's own hints, by the advice they give.
                    case HintOfImprovement.TooLowRate:
                    case HintOfImprovement.RATE_TOO_SLOW:
                        return Localization.CompressFaster;
                    case HintOfImprovement.TooHighRate:
                    case HintOfImprovement.RATE_TOO_FAST:
                        return Localization.CompressSlower;
                    case HintOfImprovement.TWO_VENTILATIONS_AND_30_COMPRESSIONS:
                        return Localization.TwoVentilationsPerCycle;
                    case HintOfImprovement.THIRTY_COMPRESSIONS_INSUFFICIENT_VENTILATIONS:
                        return Localization.ThirtyCompressionsPerCycle;
                    case HintOfImprovement.CompressDeeper:
                    case HintOfImprovement.DEPTH:
                        return Localization.CompressDeeper;
                    case HintOfImprovement.IncompleteRelease:
                    case HintOfImprovement.RESIDUAL_LEANING:
                        return Localization.ReleaseCompressionFully;
                    case HintOfImprovement.VentilationVolume:
                    case HintOfImprovement.TIDAL_VOLUME_EXCESSIVE:
                        return Localization.TooMuchAir;
                    case HintOfImprovement.HandPosition:
                    case HintOfImprovement.HAND_PLACEMENT:
                        return Localization.HandPosition;
                    case HintOfImprovement.THIRTY_COMPRESSIONS_TWO_VENTILATIONS_EXCESSIVE_INTERACTION_TIME:
                        return Localization.ThirtyCompressionsPerCycle;
                    case HintOfImprovement.INSUFFICIENCY_OF_COMPRESSIONS_OR_VENTILATIONS:
                        return "no data";
                }
            }

            return Localization.YouDidPerfect;
        }

        /// <summary>
        /// Only C30, V10 and CV32 have texts, and any other session type gives an empty string.
        /// </summary>
        private string SessionTypeToText(SessionType sessionType)
        {
            switch (sessionType)
            {
                case SessionType.C30:
                    return Localization.compressionsOnly;
                case SessionType.V10:
                    return Localization.ventilationsOnly;
                case SessionType.CV32:
                    return Localization.thirtyTwoCpr;
                default:
                    return string.Empty;
            }
        }
    }
}
