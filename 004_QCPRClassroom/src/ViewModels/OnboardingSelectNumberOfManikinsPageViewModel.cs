/*
 * Backs the onboarding step where the number of manikins is chosen, and gates moving forward on a
 * static setting. Next goes to classroom setup only when Settings.CanGoForward is true; otherwise
 * it shows a popup and stays. Skip asks for confirmation, then turns onboarding off and opens the
 * main page. Six step flags mark this page as the select-number step, and a separate command
 * leaves for the learner/instructor page.
 */
using System;
using System.Threading.Tasks;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using QCPRClassroom.Constants;
using QCPRClassroom.Interfaces;
using QCPRClassroom.Language;
using QCPRClassroom.Utils;

namespace QCPRClassroom.ViewModels
{
    public class OnboardingSelectNumberOfManikinsPageViewModel : ViewModelBase
    {
        private readonly IPopupService _popupService;
        private bool _onboardingSelectNo;
        private bool _onboardingClassroomSetup;
        private bool _onboardingRename;
        private bool _onboardingFirmwareUpdate;
        private bool _onboardingIntroductionFirst;
        private bool _onboardingIntroductionSecond;

        /// <summary>
        /// The leading slash makes Prism navigate absolutely, replacing the navigation stack with
        /// the learner/instructor page. The returned task is not awaited.
        /// </summary>
        public DelegateCommand ExitInstructorModeCommand =>
            new DelegateCommand(()=> NavigationService.NavigateAsync($"/{NavigationConstants.LearnerInstructorPage}"));
        
        public OnboardingSelectNumberOfManikinsPageViewModel(INavigationService navigationService, IPageDialogService dialogService, IPopupService popupService, IAnalyticsService analyticsService) : base(navigationService, dialogService, analyticsService)
        {
            _popupService = popupService;
            _pageIndex();
        }
        /// <summary>
        /// Of the six step flags, only OnboardingSelectNo is set, marking this page as the
        /// number-of-manikins step.
        /// </summary>
        private void _pageIndex()
        {
            _onboardingSelectNo = true;
            _onboardingClassroomSetup = false;
            _onboardingRename = false;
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
      
        public DelegateCommand SkipCommand
        {
            get { return new DelegateCommand(async () => await SkipActionAsync()); }
        }
        /// <summary>
        /// When the popup returns false, ShowOnBoarding is cleared and the main page opened; any
        /// other result stays here.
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
        /// Forward is gated on the static CanGoForward setting. When it is false, a popup that is
        /// not awaited asks for an amount, and no navigation happens.
        /// </summary>
        private async Task NextActionAsync()
        {
            if (Settings.Settings.CanGoForward == false)
            {
                _popupService.ShowPopupAsync(Localization.Ok, Localization.No,
                    Localization.SelectAmountBody, Localization.SelectAmountTitle);
            }
            else
            {
                await NavigationService.NavigateAsync(NavigationConstants.OnboardingClassroomSetupPage);
            }
        }

        /// <summary>
        /// Reads the static setting on each access. No change notification is raised when the
        /// setting changes.
        /// </summary>
        public bool CanGoForward => Settings.Settings.CanGoForward;
    }
}
