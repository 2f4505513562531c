/*
 * Drives the learner's classroom-code entry screen. Construction starts a server connection
 * through the learner service. A six-character code then triggers EnterClassroomCode, which checks
 * network access, connects or waits for the hub connection, and asks the service to validate the
 * code. A valid code leads to the nickname page; any other outcome shows a localized error.
 * ShowError ties the error text, the Enter button's enabled state and the wrong-code message
 * together. IsConnecting stays true for the whole attempt. Back disconnects before leaving the
 * page.
 */
using Xamarin.Essentials;
namespace QCPRClassroom.ViewModels.LearnerSection
{
    using JsonEvents.CPREvents.DataModel;
    using JsonEvents.CPREvents.Enums;
    using Zalrevel.PCL.Common.Helpers;
    using QCPRClassroom.Constants;
    using QCPRClassroom.Interfaces;
    using QCPRClassroom.Utils;
    using Microsoft.AspNetCore.SignalR.Client;
    using Prism.Commands;
    using Prism.Navigation;
    using Prism.Services;
    using System;
    using System.Threading.Tasks;
    using Event = JsonEvents.CPREvents.DataModel.Event;
    using Localization = QCPRClassroom.Language.Localization;


    public class LearnerMainPageViewModel : ViewModelExtended
    {

        private ILearnerService _learnerService;

        #region [Fields]

        string _classroomCodeProperty;
        bool _wrongCodeMessageIsVisible;
        bool _enterCodeButtonEnabled;
        bool _isConnecting;
        int _retryCounter;
        string _errorMessage;


        #endregion

        #region [Props]

        public string ClassroomCodeProperty
        {
            get { return _classroomCodeProperty; }
            set { SetProperty(ref _classroomCodeProperty, value); }
        }

        public bool WrongCodeMessageIsVisible
        {
            get { return _wrongCodeMessageIsVisible; }
            set { SetProperty(ref _wrongCodeMessageIsVisible, value); }
        }

        public bool EnterCodeButtonEnabled
        {
            get { return _enterCodeButtonEnabled; }
            // Disabling the button also hides the wrong-code message, so the two flags can never
            // be "disabled but message shown".
            set
            {
                SetProperty(ref _enterCodeButtonEnabled, value);
                if (!_enterCodeButtonEnabled)
                    WrongCodeMessageIsVisible = false;
            }
        }

        public bool IsConnecting
        {
            get { return _isConnecting; }
            set { SetProperty(ref _isConnecting, value); }
        }

        public string ErrorMessage
        {
            get { return _errorMessage; }
            set { SetProperty(ref _errorMessage, value); }
        }

        #endregion
        #region [Readonly Props]

        public string BackLabel => $"{"\uF053"} {Localization.BackLowerCase}";
        public string EntryVoiceOverValue => $"{Localization.ClassroomCode} {ClassroomCodeProperty}";

        #endregion

        /// <summary>
        /// The connect call is not awaited, so construction finishes before the connection is up;
        /// EnterClassroomCode covers this by waiting on ConnectionState.
        /// </summary>
        public LearnerMainPageViewModel(INavigationService navigationService, IPageDialogService dialogService, IAnalyticsService analyticsService, ILearnerService learnerService, IPopupService popupService, IGeolocationService geolocationService)
            : base(navigationService, dialogService, analyticsService, popupService, geolocationService, learnerService)
        {
            _learnerService = learnerService;
            _learnerService.ConnectToServerAsync();
        }

        #region [Commands]

        /// <summary>
        /// Each read of this property builds a new command. Disconnecting comes before navigation
        /// so the connection is released whichever page is shown next.
        /// </summary>
        public DelegateCommand BackCommand => new DelegateCommand(async () =>
        {
            try
            {
                _learnerService.Disconnect();
                await NavigationService.GoBackAsync();

            }
            catch (Exception ex)
            {
                Log.Error($"Go back from Learnear main page", ex, "LM003");
            }
        });

        /// <summary>
        /// A null code gives a null length, which is not equal to 6, so null and wrong-length codes
        /// are ignored without any message.
        /// </summary>
        public DelegateCommand EnterCodeCommand => new DelegateCommand(async () =>
        {
            try
            {
                if (ClassroomCodeProperty?.Length == 6)
                {
                    await EnterClassroomCode();
                }
            }
            catch (Exception ex)
            {
                Log.Error($"Verify Classroom code Learnear main page", ex, "LM002");
            }
        });

        #endregion

        /// <summary>
        /// ShowError(string.Empty) at the start clears the old error and disables the button for
        /// the attempt. The finally block clears IsConnecting on every path, including the early
        /// return after navigation.
        /// </summary>
        private async Task EnterClassroomCode()
        {
            int waitCounter = 0;
            IsConnecting = true;

            try
            {
                ShowError(string.Empty);

                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    // Only the Disconnected state starts a new connection; any other state that is
                    // not yet Connected is left to the wait loop below.
                    if (_learnerService.ConnectionState.Equals(HubConnectionState.Disconnected))
                        await _learnerService.Connect(false);


                    // The counter is compared before it is incremented and only once the state is
                    // not Connected, so values 0 through 20 pass. That allows at most 21 waits of
                    // 500 ms, about 10.5 seconds.
                    while (_learnerService.ConnectionState != HubConnectionState.Connected && waitCounter++ <= 20)
                    {
                        await Task.Delay(500);
                    }

                    // The state is checked again because the loop can end on its limit without
                    // ever connecting.
                    if (_learnerService.ConnectionState == HubConnectionState.Connected)
                    {

                        if (await _learnerService.CheckClassroomCode(ClassroomCodeProperty))
                        {
                            // Success is logged as an interaction event before navigating, and
                            // returning skips the error message.
                            SendEventHubJoinClass("LearnerMainPage", "Enter", "Click", "Able to join class");
                            await GoToNicknamePage();
                            return;
                        }
                        SendEventHubJoinClass("LearnerMainPage", "Enter", "Click", "Not able to join class");

                        ShowError(Localization.ClassroomCodeError);
                    }
                    else
                    {
                        ShowError(Localization.UnableToConnect);
                    }
                }
                else
                {
                    ShowError(Localization.ClassroomNoInternet);
                }
            }
            catch (Exception ex)
            {
                // Any exception in the attempt, including from the code check or navigation, ends
                // with the connection-lost message.
                Log.Error($"Verify Classroom code Learnear main page", ex, "LM003");

                ShowError(Localization.SignalRConnectionLost);
            }
            finally
            {
                IsConnecting = false;
            }
        }

        /// <summary>
        /// Wraps the page, element, interaction type and value in a user-interaction event and
        /// hands its JSON to the event hub logger.
        /// </summary>
        private void SendEventHubJoinClass(string pageName, string buttonName, string interactionType, string value)
        {
            var content = new Event(EventHubManager.EventCommonProperties, EventType.UserInteraction)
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
                            }
                        }
                    }
            };

            EventHubManager.LogEvents(content.ToJson());
        }

        /// <summary>
        /// A non-empty message sets both the button and the wrong-code message to visible. An empty
        /// one sets both false, and the button setter then hides the message again, which has no
        /// further effect.
        /// </summary>
        private void ShowError(string value)
        {
            ErrorMessage = value;
            EnterCodeButtonEnabled = WrongCodeMessageIsVisible = !string.IsNullOrEmpty(value);
        }

        /// <summary>
        /// The button is re-enabled only after navigation completes, ready for the user's return to
        /// this page.
        /// </summary>
        private async Task GoToNicknamePage()
        {
            await NavigationService.NavigateAsync(NavigationConstants.LearnerNicknamePage);
            EnterCodeButtonEnabled = true;
        }
    }
}
