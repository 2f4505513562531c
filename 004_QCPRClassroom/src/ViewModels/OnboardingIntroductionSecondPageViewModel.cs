/*
 * Backs the last onboarding page. Its only command, StartTrainingCommand, ends onboarding by
 * clearing ShowOnBoarding and navigating to the main page, with no confirmation popup. The six
 * step flags are set in the constructor, with only OnboardingIntroductionSecond true.
 */
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using QCPRClassroom.Interfaces;
using QCPRClassroom.Language;
using QCPRTranslation.AppResources;
using System.Threading.Tasks;
using static QCPRClassroom.Settings.Settings;

namespace QCPRClassroom.ViewModels
{
    public class OnboardingIntroductionSecondPageViewModel : ViewModelBase
    {
        private readonly IPopupService _popupService;


        /// <summary>
        /// Holds the same six step flags as the other onboarding view models, each notifying
        /// through SetProperty when it is set through its property.
        /// </summary>
        private bool _onboardingSelectNo;
        public bool OnboardingSelectNo
        {
            get => _onboardingSelectNo;
            set => SetProperty(ref _onboardingSelectNo, value);
        }

        private bool _onboardingClassroomSetup;
        public bool OnboardingClassroomSetup
        {
            get => _onboardingClassroomSetup;
            set => SetProperty(ref _onboardingClassroomSetup, value);
        }

        private bool _onboardingRename;
        public bool OnboardingRename
        {
            get => _onboardingRename;
            set => SetProperty(ref _onboardingRename, value);
        }

        private bool _onboardingFirmwareUpdate;
        public bool OnboardingFirmwareUpdate
        {
            get => _onboardingFirmwareUpdate;
            set => SetProperty(ref _onboardingFirmwareUpdate, value);
        }

        private bool _onboardingIntroductionFirst;
        public bool OnboardingIntroductionFirst
        {
            get => _onboardingIntroductionFirst;
            set => SetProperty(ref _onboardingIntroductionFirst, value);
        }
        
        private bool _onboardingIntroductionSecond;
        public bool OnboardingIntroductionSecond
        {
            get => _onboardingIntroductionSecond;
            set => SetProperty(ref _onboardingIntroductionSecond, value);
        }

        public OnboardingIntroductionSecondPageViewModel(
                                INavigationService navigationService,
                                IPageDialogService dialogService,
                                IPopupService popupService,
                                IAnalyticsService analyticsService)
                                : base(navigationService, dialogService, analyticsService)
        {
            _popupService = popupService;
            _pageIndex();
        }

        
        public DelegateCommand StartTrainingCommand => new DelegateCommand(async () =>
        {
            await _startTrainingAction();
        });
        /// <summary>
        /// Unlike the skip path on earlier pages, there is no popup result to check here. The flag
        /// is always cleared, and it is cleared before the navigation call.
        /// </summary>
        private async Task _startTrainingAction()
        {
            Settings.Settings.ShowOnBoarding = false;
            // Navigates to the same GoToMainPageWithNavigationPage target that the skip paths on
            // the firmware and first introduction pages use.
            await NavigationService.NavigateAsync(Constants.NavigationConstants.GoToMainPageWithNavigationPage);

        }
        /// <summary>
        /// Sets the backing fields directly during construction, so the initial values need no
        /// PropertyChanged.
        /// </summary>
        private void _pageIndex()
        {
            _onboardingSelectNo=false;
            _onboardingClassroomSetup = false;
            _onboardingRename = false;
            _onboardingFirmwareUpdate = false;
            _onboardingIntroductionFirst= false;
            _onboardingIntroductionSecond= true;
        }
    }
}
