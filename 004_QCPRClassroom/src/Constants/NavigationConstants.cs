/*
 * Navigation keys for pages, each an expression-bodied property that returns the same string on
 * every read. Most come from nameof on a page type, which yields only the simple class name
 * without namespace, so renaming the class changes the key along with it; the literal strings do
 * not follow renames. Keys prefixed with NavigationPage/ form a two-segment path with the page
 * after NavigationPage, and GoToMainPageWithNavigationPage also begins with a slash.
 */
using Xamarin.Forms;

namespace QCPRClassroom.Constants
{
    public static class NavigationConstants
    {
        #region Main Page navigation
        /// <summary>
        /// For example this evaluates to "ResultsPage", and the main page key below to
        /// "/NavigationPage/MainPage".
        /// </summary>
        public static string Results => nameof(Views.Results.ResultsPage);
        public static string GoToMainPageWithNavigationPage => "/NavigationPage/" + nameof(Views.Main.MainPage);
        public static string EndSessionPage => nameof(Views.SessionSummary.EndSessionPage);
        public static string GoToEndClassPage => nameof(Views.ClassSummary.EndClassPage);
        public static string ClassSummaryPage => nameof(Views.ClassSummary.ClassSummaryPage);
        public static string GoToClassSummaryIndividualScorePage => nameof(Views.SessionSummary.ClassSummaryIndividualScorePage);
        public static string SettingsClassromSetupPage => nameof(Views.SettingsClassromSetupPage);
        public static string SettingsChangeTrainingProviderPage => nameof(Views.SettingsChangeTrainingProviderPage);
        public static string SettingsFeedbackThresholdPage => nameof(Views.SettingsFeedbackThresholdPage);
        public static string SettingsUpdateManikinFirmwarePage => nameof(Views.SettingsUpdateManikinFirmwarePage);
        public static string SettingsUpdateManikinNumberPage => nameof(Views.SettingsUpdateManikinNumberPage);
        public static string SettingsLearnerPerManikinPage => nameof(Views.SettingsLearnerPerManikinPage);
        public static string SettingsDebugPage => nameof(Views.SettingsDebugPage);
        #endregion
        #region Onboarding page navigation
        public static string OnboardingSelectNumberOfManikinsPage => nameof(Views.OnboardingSelectNumberOfManikinsPage);
        public static string OnboardingClassroomSetupPage => nameof(Views.OnboardingClassroomSetupPage);
        public static string OnboardingRenameManikinPage => nameof(Views.OnboardingRenameManikinPage);
        public static string OnboardingFirmwareUpdatePage => nameof(Views.OnboardingFirmwareUpdatePage);
        /// <summary>
        /// Plain literals, not checked against any type at compile time.
        /// </summary>
        public static string OnboardingIntroductionFirstPage => "OnboardingIntroductionFirstPage";
        public static string OnboardingIntroductionSecondPage => "OnboardingIntroductionSecondPage";
        public static string OnboardingChangeTrainingProviderPage => nameof(Views.OnboardingChangeTrainingProviderPage);
        #endregion
        /// <summary>
        /// nameof(SplashScreenPage) here binds to this property itself, giving
        /// "NavigationPage/SplashScreenPage" without referencing a page type.
        /// </summary>
        public static string SplashScreenPage => $"{nameof(NavigationPage)}/{nameof(SplashScreenPage)}";
        public static string LearnerInstructorPage => $"{nameof(NavigationPage)}/{nameof(Views.LearnerInstructorPage)}";
        public static string LearnerMainPage => nameof(Views.LearnerSection.LearnerMainPage);
        /// <summary>
        /// Property and key differ in case: this yields "LearnerNickNamePage" from the type name.
        /// </summary>
        public static string LearnerNicknamePage => nameof(Views.LearnerSection.LearnerNickNamePage);
        public static string LearnerManikinPage => nameof(Views.LearnerSection.LearnerManikinPage);
        /// <summary>
        /// Literal like the onboarding introduction keys, so no type check applies.
        /// </summary>
        public static string RacePage => "RacePage";
        public static string RaceHeatPage => nameof(Views.Race.RaceHeatPage);
        public static string DigitalLearnerPage => nameof(Views.DigitalManikinLearner.DigitalLearnerPage);
        public static string DigitalLearnerResultPage => nameof(Views.DigitalManikinLearner.DigitalLearnerResultPage);
        public static string LearnerSelectManikinPage => nameof(Views.LearnerSection.LearnerSelectManikinPage);
    }
}
