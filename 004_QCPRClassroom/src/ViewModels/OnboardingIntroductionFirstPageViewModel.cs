/*
 * Backs the first introduction page of onboarding. Next moves on to the second introduction page
 * with no checks. Skip asks for confirmation in a popup and, on a false result, clears
 * ShowOnBoarding and goes to the main page. The six step flags are set once in the constructor,
 * with only OnboardingIntroductionFirst true.
 */
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using QCPRClassroom.Constants;
using QCPRClassroom.Interfaces;
using QCPRClassroom.Language;
using QCPRTranslation.AppResources;
using System.Threading.Tasks;
using static QCPRClassroom.Settings.Settings;

namespace QCPRClassroom.ViewModels
{
    public class OnboardingIntroductionFirstPageViewModel : ViewModelBase
    {

        private readonly IPopupService _popupService;


        /// <summary>
        /// There is one boolean per onboarding step, and each raises change notifications through
        /// SetProperty when it is assigned through its property.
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


        public OnboardingIntroductionFirstPageViewModel(
                                INavigationService navigationService,
                                IPageDialogService dialogService,
                                IPopupService popupService,
                                IAnalyticsService analyticsService)
                                : base(navigationService, dialogService, analyticsService)
        {
            _popupService = popupService;
            _pageIndex();
        }

        public DelegateCommand NextCommand => new DelegateCommand(async () =>
        {
            await _nextActionAsync();
        });

        private async Task _nextActionAsync()
        {
            await NavigationService.NavigateAsync(NavigationConstants.OnboardingIntroductionSecondPage);

        }
        public DelegateCommand SkipCommand => new DelegateCommand(async () =>
        {
            await SkipActionAsync();
        });
        private async Task SkipActionAsync()
        {
            // The first button label comes from Language.Localization.Continue, whereas the
            // firmware page's version of this method uses AppResources.Continue. The remaining
            // arguments match.
            var result = await _popupService.ShowPopupAsync(Language.Localization.Continue, Language.Localization.Skip, Language.Localization.OnboardingSkipMessage, Language.Localization.OnboardingSkipHeader, true);
            // A false result ends onboarding: the flag is cleared before navigation, so it is
            // already off when the main page is requested. Any other result keeps the user on this
            // page.
            if (!result)
            {
                Settings.Settings.ShowOnBoarding = false;
                await NavigationService.NavigateAsync(NavigationConstants.GoToMainPageWithNavigationPage);
            }
        }

        /// <summary>
        /// Writes the backing fields directly rather than going through the properties, so no
        /// PropertyChanged is raised. This runs in the constructor, before any view reads the
        /// values.
        /// </summary>
        private void _pageIndex()
        {
            _onboardingSelectNo = false;
            _onboardingClassroomSetup = false;
            _onboardingRename = false;
            _onboardingFirmwareUpdate = false;
            _onboardingIntroductionFirst = true;
            _onboardingIntroductionSecond = false;
        }
    }
}
