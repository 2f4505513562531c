using Xamarin.Forms;

namespace QCPRClassroom.Constants
{
    /// <summary>
    /// Prism navigation keys; nameof yields only the bare type name, so each must equal the name
    /// the page was registered under.
    /// </summary>
    public static class NavigationConstants
    {
        #region Main Page navigation
        public static string Results => nameof(Views.MainPage.ResultsPage);
        /// <summary>
        /// The leading slash makes this absolute navigation, replacing the whole stack with a new
        /// NavigationPage holding MainPage.
        /// </summary>
        public static string GoToMainPageWithNavigationPage => "/NavigationPage/" + nameof(Views.MainPage);
        public static string EndSessionPage => nameof(Views.MainPage.EndSessionPage);
        public static string GoToEndClassPage => nameof(Views.MainPage.EndClassPage);
        public static string ClassSummaryPage => nameof(Views.MainPage.ClassSummaryPage);
        public static string GoToClassSummaryIndividualScorePage => nameof(Views.MainPage.ClassSummaryIndividualScorePage);
        public static string SettingsClassromSetupPage => nameof(Views.MainPage.SettingsClassromSetupPage);
        public static string SettingsChangeTrainingProviderPage => nameof(Views.MainPage.SettingsChangeTrainingProviderPage);
        public static string SettingsFeedbackThresholdPage => nameof(Views.MainPage.SettingsFeedbackThresholdPage);
        public static string SettingsUpdateManikinFirmwarePage => nameof(Views.MainPage.SettingsUpdateManikinFirmwarePage);
        public static string SettingsUpdateManikinNumberPage => nameof(Views.MainPage.SettingsUpdateManikinNumberPage);
        public static string SettingsLearnerPerManikinPage => nameof(Views.MainPage.SettingsLearnerPerManikinPage);
        public static string SettingsDebugPage => nameof(Views.MainPage.SettingsDebugPage);
        #endregion
        #region Onboarding page navigation
        public static string OnboardingSelectNumberOfManikinsPage => nameof(Views.Onboarding.OnboardingSelectNumberOfManikinsPage);
        public static string OnboardingClassroomSetupPage => nameof(Views.Onboarding.OnboardingClassroomSetupPage);
        public static string OnboardingRenameManikinPage => nameof(Views.Onboarding.OnboardingRenameManikinPage);
        public static string OnboardingFirmwareUpdatePage => nameof(Views.Onboarding.OnboardingFirmwareUpdatePage);
        /// <summary>
        /// Plain strings, not nameof, so renaming those pages will not update these keys.
        /// </summary>
        public static string OnboardingIntroductionFirstPage => "OnboardingIntroductionFirstPage";
        public static string OnboardingIntroductionSecondPage => "OnboardingIntroductionSecondPage";
        public static string OnboardingChangeTrainingProviderPage => nameof(Views.Onboarding.OnboardingChangeTrainingProviderPage);
        #endregion
        /// <summary>
        /// nameof here takes this property's own name, giving "NavigationPage/SplashScreenPage";
        /// the page must be registered under that name.
        /// </summary>
        public static string SplashScreenPage => $"{nameof(NavigationPage)}/{nameof(SplashScreenPage)}";
        /// <summary>
        /// Relative path that pushes the page inside a fresh NavigationPage.
        /// </summary>
        public static string LearnerInstructorPage => $"{nameof(NavigationPage)}/{nameof(Views.LearnerInstructorPage)}";
        public static string LearnerMainPage => nameof(Views.LearnerMainPage);
        public static string LearnerNicknamePage => nameof(Views.LearnerNickNamePage);
        public static string LearnerManikinPage => nameof(Views.LearnerManikinPage);
        public static string RacePage => nameof(Views.RacePage);
        public static string RaceHeatPage => nameof(Views.RaceHeatPage);
        public static string DigitalLearnerPage => nameof(Views.DigitalLearnerPage);
        public static string DigitalLearnerResultPage => nameof(Views.DigitalLearnerResultPage);
        public static string LearnerSelectManikinPage => nameof(Views.LearnerSelectManikinPage);
    }
}
