/*
 * Drives the start page where the user chooses learner or instructor mode, recording the choice in
 * the settings service and navigating with Prism. On every appearance it offers the privacy policy
 * popup until the policy service reports it as accepted for the current version. A flag keeps a
 * second popup from opening while one is already up, and the popup's Answered event records
 * acceptance and clears that flag. While the popup is open, orientation changes rebuild its HTML
 * title. A hidden debug command opens the debug settings page after ten taps, and the count starts
 * over on each appearance.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using QCPRClassroom.Constants;
using QCPRClassroom.Controls.PopUp;
using QCPRClassroom.Controls.PopUps;
using QCPRClassroom.Interfaces;
using QCPRClassroom.Language;
using QCPRClassroom.Services;
using QCPRClassroom.Styles;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;

namespace QCPRClassroom.ViewModels
{
    [SuppressMessage("ReSharper", "HeuristicUnreachableCode")]
    public class LearnerInstructorPageViewModel : ViewModelBase
    {
        private readonly IGeolocationService _geoLocationService;
        private readonly ISettingsService    _settingsService;
        
        private readonly PrivacyPolicyService _privacyPolicyService;
        private readonly IPopupService        _popupService;

        /// <summary>
        /// Set while the learner navigation is being awaited, so a second tap during that time does
        /// not start another navigation.
        /// </summary>
        private bool _isLocked;

        /// <summary>
        /// Spoken labels for screen readers; the learner label, for example, reads the learner
        /// text, then a comma, then the enter-code text.
        /// </summary>
        public string VoiceOverTextInstructorLabel => $"{Localization.IAmText} {Localization.InstructorText}";
        public string VoiceOverTextLearnerLabel    => $"{Localization.LearnerText}, {Localization.EnterCodeText}";

        /// <summary>
        /// Holds the popup's view model so that OnPageOrientationChange can swap the title of the
        /// popup currently on screen.
        /// </summary>
        private PrivacyPolicyPopupViewModel _privacyPolicyViewModel;

        /// <summary>
        /// True from the moment the popup is shown until its Answered handler runs; both
        /// ShowPrivacyPolicy and OnPageOrientationChange check it.
        /// </summary>
        private bool _popupShowing;

        /// <summary>
        /// Counts taps made through DebugClickCommand; OnAppearing resets it to 0.
        /// </summary>
        private int _debugClicks;
        private int _minDebugClicks        = 10;

        public LearnerInstructorPageViewModel(INavigationService     navigationService, 
                                              IGeolocationService    geoLocationService,
                                              IPageDialogService     dialogService, 
                                              IAnalyticsService      analyticsService, 
                                              ISettingsService       settingsService,
                                              PrivacyPolicyService   privacyPolicyService,
                                              IPopupService          popupService) 
            : base(navigationService, 
                   dialogService, 
                   analyticsService)
        {
            _geoLocationService   = geoLocationService;
            _settingsService      = settingsService;
            
            _privacyPolicyService = privacyPolicyService;
            _popupService         = popupService;
        }

        /// <summary>
        /// The mode flag is written before the lock check, so a tap that the lock ignores still
        /// records learner mode before it returns.
        /// </summary>
        public DelegateCommand NavigateToLearnerCommand => new DelegateCommand(async () =>
                                                                                {
                                                                                    _settingsService.InstructorModeSelected = false;

                                                                                    if (_isLocked)
                                                                                    {
                                                                                        return;
                                                                                    }
                                                                                    _isLocked = true;
                                                                                    
                                                                                    await NavigationService.NavigateAsync(NavigationConstants.LearnerMainPage);
                                                                                    
                                                                                    _isLocked = false;
                                                                                });

        /// <summary>
        /// When onboarding is pending, the instructor path goes through onboarding first; otherwise
        /// it goes straight to the main page wrapped in a navigation page.
        /// </summary>
        public DelegateCommand NavigateToInstructorCommand => new DelegateCommand(async () =>
                                                                                  {
                                                                                      _settingsService.InstructorModeSelected = true;

                                                                                      if (_settingsService.ShowOnBoarding)
                                                                                      {
                                                                                          // The manikin count is reset to 0 before the first step is built, so its
                                                                                          // picker starts empty.
                                                                                          _settingsService.NumberOfManikins = 0;
                                                                                          // If the service classes the locale's country code
                                                                                          // as China, onboarding opens on the
                                                                                          // training-provider page instead of the
                                                                                          // manikin-count page.
                                                                                          if (_geoLocationService.IsLocatedInChinaBasedOnCountryCode(_geoLocationService.GetCountryCodeFromLocale()))
                                                                                          {
                                                                                              await NavigationService.NavigateAsync(NavigationConstants.OnboardingChangeTrainingProviderPage);
                                                                                          }
                                                                                          else
                                                                                          {
                                                                                              await NavigationService.NavigateAsync(NavigationConstants.OnboardingSelectNumberOfManikinsPage);
                                                                                          }
                                                                                      }
                                                                                      else
                                                                                      {
                                                                                          await NavigationService.NavigateAsync(NavigationConstants.GoToMainPageWithNavigationPage);
                                                                                      }
                                                                                  });
        /// <summary>
        /// Every appearance re-checks the policy and resets the debug tap count, so taps made on
        /// earlier visits never add up toward the threshold.
        /// </summary>
        public override async void OnAppearing()
        {
            base.OnAppearing();
            ShowPrivacyPolicy();

            _debugClicks = 0;
        }

        private void ShowPrivacyPolicy()
        {
            // Both conditions must hold, the policy not yet accepted for this version and no popup
            // open, so appearing again while the popup is up does not stack a second one.
            if (!_privacyPolicyService.HasRedPrivacyPolicyForCurrentVersion() && !_popupShowing)
            {
                _popupShowing = true;
                // Because the No button is hidden, Continue is the only answer the popup offers.
                _privacyPolicyViewModel = new PrivacyPolicyPopupViewModel
                                          {
                                              Content      = _privacyPolicyService.GetPrivatePolicyBody(),
                                              Title        = PrivacyPolicyTitle,
                                              CustomYesText = Localization.Continue,
                                              ShowNoButton = false
                                          };
                
                var popupAsync = new PrivacyPolicyPopup(_privacyPolicyViewModel);
                // The handler is attached before the popup is shown, so the answer is not missed;
                // it records acceptance whatever bool the popup passes.
                popupAsync.Answered                += PopupClosed;
                // The returned task is not awaited, so this method returns while the popup is
                // still on screen, and _popupShowing carries that state.
                _popupService.ShowPrivacyPolicyPopupAsync(popupAsync);
            }
        }

        /// <summary>
        /// In vertical orientation a &lt;br/&gt; puts the product name on its own line after the
        /// welcome text; otherwise a space keeps both on one line. The name span is coloured with
        /// DebriefStyle's PrivacyPolicyTitleSelectionHex.
        /// </summary>
        private string PrivacyPolicyTitle => $"<div style=\"font-size:28;text-align:center;font-family:LatoFontBold;\"><strong>{Localization.WelcomeTo}{(DeviceOrientation == ItemsLayoutOrientation.Vertical ? "<br/>" : " ")} <span style=\"color:{DebriefStyle.Colors.PrivacyPolicyTitleSelectionHex};\">{"QCPR CLASSROOM"}</span></strong><div>";

        private void PopupClosed(object sender, bool e)
        {
            // Acceptance is recorded first, so the next ShowPrivacyPolicy call finds the policy
            // read and skips the popup.
            _privacyPolicyService.SetHasRedPrivacyPolicyForCurrentVersion();
            _popupShowing = false;
        }

        public override void OnPageOrientationChange(ItemsLayoutOrientation orientation)
        {
            base.OnPageOrientationChange(orientation);
            // The title is rebuilt only while the popup is open, reading DeviceOrientation after
            // the base handler has run.
            if (_popupShowing)
            {
                _privacyPolicyViewModel.Title = PrivacyPolicyTitle;
            }
        }

        public DelegateCommand DebugClickCommand => new DelegateCommand(async () =>
                                                                 {
                                                                     
                                                                     _debugClicks += 1;
                                                                     // The check is >= followed by a reset to 0, so the
                                                                     // tenth tap navigates and the eleventh begins a new
                                                                     // count at 1.
                                                                     if (_debugClicks >= _minDebugClicks)
                                                                     {
                                                                         _debugClicks = 0;
                                                                         await NavigationService.NavigateAsync(NavigationConstants.SettingsDebugPage);
                                                                     }
                                                                 });
    }
}
