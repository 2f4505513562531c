/*
 * Collects the learner's nickname before manikin selection. The enter command sends the nickname
 * through the learner service and then opens the select-manikin page. While the page is shown, it
 * listens for the instructor ending the class and returns to the root page. The quit command
 * leaves the class, disconnects and also returns to the root page.
 */
using System;
using System.Threading.Tasks;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Zalrevel.PCL.Common.Helpers;
using QCPRClassroom.Constants;
using QCPRClassroom.Interfaces;
using QCPRClassroom.Language;

namespace QCPRClassroom.ViewModels.LearnerSection
{
    /// <summary>
    /// View Model handles the display of learner nick name before entering a class
    /// </summary>
    public class LearnerNickNameViewModel : ViewModelExtended
    {
        private ILearnerService _learnerService;

        public LearnerNickNameViewModel(INavigationService navigationService, IPageDialogService dialogService, IAnalyticsService analyticsService, ILearnerService learnerService, IPopupService popupService, IGeolocationService geolocationService)
                                               : base(navigationService, dialogService, analyticsService, popupService, geolocationService, learnerService)
        {
            _learnerService = learnerService;
        }

        private string _nicknameProperty;

        public string NicknameProperty
        { 
            get => _nicknameProperty; 
            set => SetProperty(ref _nicknameProperty, value);
        }

        private bool _wrongCodeMessageIsVisible;

        public bool WrongCodeMessageIsVisible 
        { 
            get => _wrongCodeMessageIsVisible;
            set => SetProperty(ref _wrongCodeMessageIsVisible, value); 
        }

        private bool _enterButtonEnabled;

        public bool EnterButtonEnabled
        {
            get => _enterButtonEnabled;
            set => SetProperty(ref _enterButtonEnabled, value);
        }

        public override void OnAppearing()
        {
            base.OnAppearing();
            // Removed before it is added, so repeated appearing leaves one subscription;
            // OnDisappearing removes it, so the page reacts to a class end only while shown.
            _learnerService.ClassEndedByInstructor -= _learnerService_ClassEndedByInstructor;
            _learnerService.ClassEndedByInstructor += _learnerService_ClassEndedByInstructor;
        }

        public override void OnDisappearing()
        {
            _learnerService.ClassEndedByInstructor -= _learnerService_ClassEndedByInstructor;
            base.OnDisappearing();
        }

        private void _learnerService_ClassEndedByInstructor(object sender, EventArgs e)
        {
            // The navigation task is discarded, so its exceptions are not observed here.
            _ = NavigationService.GoBackToRootAsync();
        }

        /// <summary>
        /// A new command is built on each read. Leaving the class is awaited before disconnecting,
        /// and both complete before navigation; any failure is logged under LN001 and navigation is
        /// skipped.
        /// </summary>
        public DelegateCommand QuitCommand => new DelegateCommand(async () =>
        {
            var quit = await DialogService.DisplayAlertAsync("Are you sure you want to quit?", "You will leave the class you are participating in.", "Quit", "Cancel");
            if (quit)
            {
                try
                {
                    await _learnerService.LeaveClass();
                    await _learnerService.Disconnect();

                    await NavigationService.GoBackToRootAsync();
                }
                catch (Exception ex)
                {
                    Log.Error("Quit from Learnear Nick name page",ex, "LN001");
                }
            }
        });

        public string NicknameEntryVoiceOverValue
        {
            get
            {
                // Computed on each read as the localized placeholder, a space, and then the
                // current nickname.
                return $"{Localization.NickNamePlaceHolder} {NicknameProperty}";
            }
        }

        public DelegateCommand EnterNicknameCommand => new DelegateCommand(async () =>
        {
            try
            {
                // A null or empty nickname does nothing; a whitespace-only nickname has a length
                // above zero and is sent.
                if (NicknameProperty?.Length > 0)
                {
                    // Disabled during the send so a double tap cannot submit the nickname twice;
                    // it is enabled again if an exception is thrown.
                    EnterButtonEnabled = false;
                    await _learnerService.SendLearnerNickname(GetNickNameApiData(NicknameProperty));
                    await GoToSelectManikinPage();
                    // The button is enabled again only after navigation to the select page
                    // completes.
                    EnterButtonEnabled = true;
                }
            }
            catch (Exception ex)
            {
                Log.Error("Send Learnear Nick name",ex, "LN002");
                EnterButtonEnabled = true;
            }
        });

        private async Task GoToSelectManikinPage()
        {
            await NavigationService.NavigateAsync(NavigationConstants.LearnerSelectManikinPage);
        }
    }
}
