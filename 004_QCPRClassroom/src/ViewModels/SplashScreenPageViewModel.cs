/*
 * Runs when the splash page appears. It records the screen-reader state and the current culture
 * name in settings, then navigates with an absolute path, which resets the navigation stack. The
 * main page is reached only when onboarding is finished and instructor mode is saved. Every other
 * case goes to the learner/instructor choice page.
 */
using Prism.Navigation;
using QCPRClassroom.Interfaces;
using Prism.Services;
using Zalrevel.Accessibility.Services;
using System.Globalization;
using QCPRClassroom.Constants;

namespace QCPRClassroom.ViewModels
{
    public class SplashScreenPageViewModel : ViewModelBase
    {
        readonly ISettingsService _settingsService;
		readonly IAccessibilityService _accessibilityService;
        readonly IGeolocationService _geoLocationService;

		public SplashScreenPageViewModel(IAccessibilityService accessibilityService,
		    INavigationService navigationService,
		    IPageDialogService dialogService,
		    IAnalyticsService analyticsService,
		    ISettingsService settingsService) 
			: base(navigationService, dialogService, analyticsService)
        {
        	_settingsService = settingsService;
            _accessibilityService = accessibilityService;
        }

        public override void OnAppearing()
        {
            base.OnAppearing();

	        _settingsService.IsVoiceOverRunning = _accessibilityService.IsVoiceOverRunning;
	        // Stores the culture name in the form "en-US", or an empty string for the invariant
	        // culture.
	        _settingsService.Region = CultureInfo.CurrentCulture.ToString();

            // Onboarding is checked first, so it wins even when instructor mode is saved.
            if (_settingsService.ShowOnBoarding)
            {
                NavigationService.NavigateAsync("/" + NavigationConstants.LearnerInstructorPage);
            }
            else if (_settingsService.InstructorModeSelected)
	        {
                NavigationService.NavigateAsync("/"+ NavigationConstants.GoToMainPageWithNavigationPage);
	        }
            else
            {
                NavigationService.NavigateAsync("/"+ NavigationConstants.LearnerInstructorPage);
            }
            
        }
    }
}
