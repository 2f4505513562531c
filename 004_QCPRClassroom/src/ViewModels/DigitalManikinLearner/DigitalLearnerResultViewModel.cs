/*
 * Shows the learner's end-of-session result for the digital manikin and returns to the session
 * page. On arrival it reads the final result, the latest intermediate result and the session
 * summary from navigation parameters, and builds a debug summary. It sends the final result to the
 * learner service and falls back to the intermediate score if sending fails. While bound, an
 * instructor start sends the learner back with a start flag, and a class end disconnects and
 * returns to the root page.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.AspNetCore.SignalR.Client;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Zalrevel.PCL.Common.Helpers;
using QCPRClassroom.Args;
using QCPRClassroom.CameraAlgorithm;
using QCPRClassroom.Constants;
using QCPRClassroom.Enums;
using QCPRClassroom.Interfaces;
using QCPRClassroom.Models.LearnerMessages;
using QCPRClassroom.Models.SignalrData;
using QCPRClassroom.Settings;

namespace QCPRClassroom.ViewModels.DigitalManikinLearner
{
    public class DigitalLearnerResultViewModel : ViewModelExtended
    {
        /// <summary>
        /// Guards UnbindLearnerService so it removes handlers only after a bind.
        /// </summary>
        private bool _isBindedService;
        private bool _isSendingResults;
        /// <summary>
        /// Null until a score is available; it stays null when neither result can supply one.
        /// </summary>
        private int? _sessionAverage;
        private LearnerConnectionStatus _connectionStatus;
        private string _debugData;

        public ILearnerService LearnerService { get; }

        /// <summary>
        /// Write-only: setting it formats the summary into DebugData with &lt;/br&gt; separators.
        /// Seconds to first compression is rounded to two decimals, so 3.456 becomes 3.46, and the
        /// other times to whole numbers.
        /// </summary>
        private SessionResult SessionResult
        {
            set
            {
                DebugData = "******* SUMMARY ******** </br>";
                DebugData += $"Seconds to first compression: {Math.Round(value.SecondsToFirstCompression, 2)} </br>";
                DebugData += $"Total compression time: {Math.Round(value.TotalCompressionTime)} </br>";
                DebugData += $"Total time with unknown activity: {Math.Round(value.TotalTimeWithUnknownRate)} </br>";
                DebugData += $"Average comression rate: {value.AverageCompressionRateOfRatesAboveZero} </br>";
                DebugData += $"Total number of compressions: {value.TotalNumberOfCompressions} </br>";
            }
        }
        public DigitalLearnerResultViewModel(ILearnerService learnerService,
           INavigationService navigationService,
           IPageDialogService dialogService,
           IAnalyticsService analyticsService,
           IPopupService popupService,
           IGeolocationService geolocationService) : base(navigationService, dialogService, analyticsService, popupService, geolocationService, learnerService)
        {
            LearnerService = learnerService;
            // After confirmation, leaves the class, disconnects and returns to the root page;
            // failures are only logged.
            QuitCommand = new DelegateCommand(async () =>
            {
                if (await DialogService.DisplayAlertAsync("Are you sure you want to quit?", "You will leave the class you are participating in.", "Quit", "Cancel"))
                {
                    try
                    {
                        await LearnerService.LeaveClass();
                        await LearnerService.Disconnect();
                        await NavigationService.GoBackToRootAsync();
                    }
                    catch (Exception ex)
                    {
                        Log.Error("Quit from Digital Learnear page", ex, "LDR001");
                    }
                }
            });
            // Done returns to the session page without starting a session.
            DoneCommand = new DelegateCommand(() => NavigateToSession(false));
        }

        public ICommand DoneCommand { get; }
        public ICommand QuitCommand { get; }
        public LearnerResultData LearnerResultData { get; set; }
        public LearnerResultData IntermediateSummary { get; set; }
        public bool IsSendingResults
        {
            get => _isSendingResults;
            set => SetProperty(ref _isSendingResults, value);
        }

        /// <summary>
        /// Handlers are removed before being added, so OnNavigatedTo and OnResume never subscribe
        /// twice.
        /// </summary>
        private void BindLearnerService()
        {
            LearnerService.ClassEndedByInstructor -= ClassEndedByInstructor;
            LearnerService.ClassEndedByInstructor += ClassEndedByInstructor;
            LearnerService.SessionStartedByInstructor -= SessionStartedByInstructor;
            LearnerService.SessionStartedByInstructor += SessionStartedByInstructor;
            LearnerService.ConnectionStateUpdated -= LearnerService_ConnectionStateUpdated;
            LearnerService.ConnectionStateUpdated += LearnerService_ConnectionStateUpdated;
            _isBindedService = true;
        }

        private void UnbindLearnerService()
        {
            if (_isBindedService)
            {
                _isBindedService = false;
                LearnerService.SessionStartedByInstructor -= SessionStartedByInstructor;
                LearnerService.ClassEndedByInstructor -= ClassEndedByInstructor;
                LearnerService.ConnectionStateUpdated -= LearnerService_ConnectionStateUpdated;
            }
        }

        private void LearnerService_ConnectionStateUpdated(object sender, LearnerConnectionStatusArgs e)
        {
            ConnectionStatus = e.Status;
        }

        /// <summary>
        /// Returns to the session page with the start flag, so its InitAndStart starts a session at
        /// once.
        /// </summary>
        private void SessionStartedByInstructor(object sender, EventArgs e)
        {
            try
            {
                NavigateToSession(true);
            }
            catch (Exception ex)
            {
                Log.Error("Session started by Instructor Digital result", ex, "LDR002");
            }
        }

        /// <summary>
        /// Parameters are read through the indexer and cast. The send is started without awaiting,
        /// so the page shows while IsSendingResults is true.
        /// </summary>
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            BindLearnerService();
            LearnerResultData = (LearnerResultData)parameters[NavigationParametersConstants.EndSessionInitialParameters_EndResult];
            IntermediateSummary = (LearnerResultData)parameters[NavigationParametersConstants.EndSessionInitialParameters_IntermediateSummary];
            SessionResult = (SessionResult)parameters[NavigationParametersConstants.EndSessionSessionResult];
            SendResultsToServerAndUpdateUiAsync();
        }

        /// <summary>
        /// If the final send succeeds, its score is shown. If it fails and an intermediate result
        /// scored 108, SessionAverage becomes 108. If it fails with no intermediate result, an
        /// error dialog appears and SessionAverage stays null. IsSendingResults is reset in
        /// finally, even after an exception.
        /// </summary>
        private async Task SendResultsToServerAndUpdateUiAsync()
        {
            try
            {
                IsSendingResults = true;
                var result = await LearnerService.SendSessionResultWithRetry(LearnerResultData, 3, 2);
                if (!result)
                {
                    Log.Info("Timeout - Fail to send final result from virtual manikin.");
                }

                if (!result && IntermediateSummary == null)
                {
                    LogErrorAndShowDialog("No score to display", "No score to display", new Exception("NoScoreToDisplay"));
                }
                else
                {
                    SessionAverage = result ? LearnerResultData.Score : IntermediateSummary.Score;
                }
            }
            catch (Exception ex)
            {
                Log.Error("Timeout - Fail to send final result from virtual manikin.", ex, "DiginalManaikinSendResultsToServerAndUpdateUiAsyncErro01");
            }
            finally
            {
                IsSendingResults = false;
            }
        }

        public int? SessionAverage
        {
            get => _sessionAverage;
            private set => SetProperty(ref _sessionAverage, value);
        }

        /// <summary>
        /// Goes back to the session page on the main thread, passing whether it should start a
        /// session on arrival.
        /// </summary>
        private void NavigateToSession(bool startSession)
        {
            NavigationParameters parameters = new NavigationParameters();
            parameters.Add(NavigationParametersConstants.NavigatedFromResultShouldStartSession, startSession);
            Device.BeginInvokeOnMainThread(() =>
            {
                NavigationService.GoBackAsync(parameters);
            });
        }

        /// <summary>
        /// Handlers are removed whenever the page disappears or the app sleeps; OnNavigatedTo or
        /// OnResume bind them again.
        /// </summary>
        public override void OnDisappearing()
        {
            UnbindLearnerService();
            base.OnDisappearing();
        }

        public override void OnSleep()
        {
            UnbindLearnerService();
            base.OnSleep();
        }

        private void ClassEndedByInstructor(object sender, System.EventArgs e)
        {
            try
            {
                LearnerService.Disconnect();
                Device.BeginInvokeOnMainThread(() =>
                {
                    NavigationService.GoBackToRootAsync();
                });
            }
            catch (Exception ex)
            {
                Log.Error("Quit from Digital Learnear page", ex, "LDR003");
            }
        }

        /// <summary>
        /// Reconnects unless the hub is Connected, rebinds handlers and resets ClassSessionStatus
        /// to Unknown. On return, the session page's InitAndStart then starts a session only with
        /// an explicit flag or after the status is set to Started again.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();

            if (!LearnerService.ConnectionState.Equals(HubConnectionState.Connected))
            {
                LearnerService.Connect(true);
            }
            BindLearnerService();
            LearnerService.ClassSessionStatus = SessionStatus.Unknown;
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
                }
            }
        }

        public bool isVisibleConnectionStatus
        {
            get
            {
                // True whenever the status is anything other than OnLine.
                return ConnectionStatus != LearnerConnectionStatus.OnLine;
            }
        }

        public string DebugData
        {
            get => _debugData;
            set => SetProperty(ref _debugData, value);
        }
    }
}
