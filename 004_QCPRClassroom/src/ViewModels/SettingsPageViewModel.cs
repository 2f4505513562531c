/*
 * Drives the main settings menu. It builds the short summaries beside each entry (threshold, grid
 * range, organization and learners per manikin) and navigates to the page that edits each one.
 * Summaries are computed in the constructor and again in OnAppearing, so changes made on a
 * sub-page show when this page reappears. The screen-reader strings are built only in OnAppearing.
 * While a class is in progress, the user cannot leave instructor mode or change learners per
 * manikin. Repeated taps on the version entry open the debug page.
 */
using Prism.Commands;
using Prism.Navigation;
using QCPRClassroom.Constants;
using QCPRClassroom.Interfaces;
using QCPRClassroom.Language;
using QCPRClassroom.Services;
using QCPRClassroom.Settings;
using System;
using Prism.Services;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace QCPRClassroom.ViewModels
{
    public class SettingsPageViewModel : ViewModelBase
    {
        /// <summary>
        /// Counts taps on the version label for GotoDebugPageCommand; it is never reset, so it only
        /// grows for the life of this page model.
        /// </summary>
        private int _numberOfTimesClickedVersionLabel;
        private readonly IPopupService _popupService;

        private string _versionLabelProperty;
        private string _learnerLabel;
        private string _organizationCenterName;
        private string _selectedThreshold;
        private string _gridSizeSelected;
        private string _gridSizeVoiceOver;
        private string _numberOfLearnerVoiceOver;
        private string _organizationVoiceOver;
        private string _thresholdVoiceOver;

        /// <summary>
        /// Tablets use 134 during a class and 67 otherwise; other devices use 67 during a class and
        /// 55 otherwise.
        /// </summary>
        public double Rowheight => Device.Idiom == TargetIdiom.Tablet ? IsClassInProgress ? 134 : 67 : IsClassInProgress ? 67 : 55;

        public DelegateCommand ExitInstructorModeCommand => new DelegateCommand(async () =>
                                                                       {
                                                                           // During a class the user only sees a popup asking
                                                                           // them to end it. Otherwise the absolute path
                                                                           // replaces the navigation stack with the
                                                                           // learner/instructor page.
                                                                           if (IsClassInProgress)
                                                                           {
                                                                               await _popupService.ShowPopupAsync(QCPRClassroom.Language.Localization.Ok, null, QCPRClassroom.Language.Localization.EndOngoingClass, QCPRClassroom.Language.Localization.EndClassToExit);
                                                                           }
                                                                           else
                                                                           {
                                                                               await NavigationService.NavigateAsync($"/{NavigationConstants.LearnerInstructorPage}");
                                                                           }
                                                                       });

        public string VersionLabelProperty { get => _versionLabelProperty; set => SetProperty(ref _versionLabelProperty, value); }

        public string LearnerLabel { get => _learnerLabel; set => SetProperty(ref _learnerLabel, value); }

        public string OrganizationCenterName { get => _organizationCenterName; set => SetProperty(ref _organizationCenterName, value); }

        public string SelectedThreshold { get => _selectedThreshold; set => SetProperty(ref _selectedThreshold, value); }

        /// <summary>
        /// Not cached: each read goes to Settings, so it reflects the current class state.
        /// </summary>
        public bool IsClassInProgress => Settings.Settings.IsClassInProgress;

        public string GridSizeSelected { get => _gridSizeSelected; set => SetProperty(ref _gridSizeSelected, value); }

        public string GridSizeVoiceOver { get => _gridSizeVoiceOver; set => SetProperty(ref _gridSizeVoiceOver, value); }

        public string NumberOfLearnerVoiceOver { get => _numberOfLearnerVoiceOver; set => SetProperty(ref _numberOfLearnerVoiceOver, value); }

        public string OrganizationVoiceOver { get => _organizationVoiceOver; set => SetProperty(ref _organizationVoiceOver, value); }

        public string ThresholdVoiceOver { get => _thresholdVoiceOver; set => SetProperty(ref _thresholdVoiceOver, value); }

        public SettingsPageViewModel(INavigationService navigationService, IPopupService popupService, IPageDialogService dialogService, IAnalyticsService analyticsService) : base(navigationService, dialogService, analyticsService)
        {
            _popupService = popupService;
            VersionLabelProperty = Localization.Version + VersionTracking.CurrentVersion;
            // Range set 0 starts the grid at manikin 1, and any other range set starts it at 43.
            // For example, a grid size of 6 gives (1-6) or (43-48).
            GridSizeSelected = ClassroomGridSettings.ManikinRangeSet == 0 ? $"(1-{ClassroomGridSettings.GridSizeSlected})" : $"(43-{43 + ClassroomGridSettings.GridSizeSlected - 1})";
            SelectedThreshold = $"({Settings.Settings.ScoreThreshold}%)";
            OrganizationCenterName = RetrieveOrganizationName();
            LearnerLabel = RetrieveNumberOfLearners();
        }

        public DelegateCommand BackCommand => new DelegateCommand(async () => { await NavigationService.GoBackAsync(); });

        public DelegateCommand GotoClassroomSetupCommand => new DelegateCommand(async () => { await NavigationService.NavigateAsync(NavigationConstants.SettingsClassromSetupPage); });

        public DelegateCommand GotoFeedbackTresholdCommand => new DelegateCommand(async () => { await NavigationService.NavigateAsync(NavigationConstants.SettingsFeedbackThresholdPage); });

        public DelegateCommand GotoUpdateManikinNumberCommand => new DelegateCommand(async () => { await NavigationService.NavigateAsync(NavigationConstants.SettingsUpdateManikinNumberPage); });

        public DelegateCommand GotoUpdateManikinFirmwareCommand => new DelegateCommand(async () => { await NavigationService.NavigateAsync(NavigationConstants.SettingsUpdateManikinFirmwarePage); });

        public DelegateCommand GotoChangeTraningProviderCommand => new DelegateCommand(async () => { await NavigationService.NavigateAsync(NavigationConstants.SettingsChangeTrainingProviderPage); });

        public DelegateCommand GotoLearnerPerManikinCommand => new DelegateCommand(async () =>
        {
            // Ignored without any message while a class is in progress.
            if (!Settings.Settings.IsClassInProgress)
            {
                await NavigationService.NavigateAsync(NavigationConstants.SettingsLearnerPerManikinPage);
            }
        });

        public DelegateCommand GotoDebugPageCommand => new DelegateCommand(async () =>
        {
            // Pre-increment means the eighth tap is the first to navigate, and every later tap
            // navigates again.
            if (++_numberOfTimesClickedVersionLabel > 7)
            {
                await NavigationService.NavigateAsync(NavigationConstants.SettingsDebugPage);
            }
        });

        /// <summary>
        /// Recomputes the summaries because sub-pages change the settings directly, so edits made
        /// there show when this page appears again.
        /// </summary>
        public override void OnAppearing()
        {
            base.OnAppearing();
            SelectedThreshold = $"({Settings.Settings.ScoreThreshold}%)";
            GridSizeSelected = ClassroomGridSettings.ManikinRangeSet == 0 ? $"(1-{ClassroomGridSettings.GridSizeSlected})" : $"(43-{43 + ClassroomGridSettings.GridSizeSlected - 1})";
            OrganizationCenterName = RetrieveOrganizationName();
            LearnerLabel = RetrieveNumberOfLearners();

            GridSizeVoiceOver = $"{Localization.GridOption} set to {GridSizeSelected} button";
            // The in-progress explanation is appended only during a class; otherwise the string
            // ends with a trailing space.
            NumberOfLearnerVoiceOver = $"{Localization.LearnerPerManikin} set to {LearnerLabel} {(IsClassInProgress ? Localization.EndTheGoingClassToChangeSettings : "")}";
            // RetrieveOrganizationName returns an empty name when no organization is selected, and
            // the screen reader then hears only the entry label.
            if (string.IsNullOrEmpty(OrganizationCenterName))
            {
                OrganizationVoiceOver = Localization.Organisation;
            }
            else
            {
                OrganizationVoiceOver = $"{Localization.Organisation} set to {OrganizationCenterName} button";
            }
            ThresholdVoiceOver = $"{Localization.QCPRFeedbackScoreThreshold} set to {SelectedThreshold} button";
        }

        /// <summary>
        /// Any count above 1 is plural; 1, 0 or a negative value take the singular. For example, 2
        /// gives (2 Learners) and 1 gives (1 Learner).
        /// </summary>
        private string RetrieveNumberOfLearners()
        {
            var pluralOrSingular = "";
            if(Settings.Settings.NumberOfLearners > 1)
            {
                pluralOrSingular = "Learners";
            }
            else
            {
                pluralOrSingular = "Learner";
            }
            return "(" + Settings.Settings.NumberOfLearners.ToString() + " " + pluralOrSingular + ")";
        }

        /// <summary>
        /// Returns an empty string, not null, when no organization is selected, which OnAppearing
        /// checks for; otherwise the name is wrapped in parentheses.
        /// </summary>
        private string RetrieveOrganizationName()
        {
            var name = "";
            if(Settings.Settings.SelectedOrganizationModel != null)
            {
                name = $"({Settings.Settings.SelectedOrganizationModel.name})";
            }
            return name;
        }
    }
}
