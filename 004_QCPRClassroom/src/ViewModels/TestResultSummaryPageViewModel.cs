/*
 * Shows the result of a finished test sub-session and lets the user retry, continue or move to
 * another app. InitializeAsync takes a SubSessionDataSetDto from the navigation parameters and
 * wraps it in a TestResult. Assigning that result also sets the grouping fields from the saved
 * learner count and the data set's group tag. Retry and continue both go back two pages, passing
 * an end-session value that tells the earlier page which path was chosen. The exception is a
 * session that came from the course delivery platform, where continue hands over to that app
 * instead.
 */
namespace QCPRClassroom.ViewModels
{
    using System.Threading.Tasks;
    using Constants;
    using Controls.Sessions.Debrief.InSessionTest;
    using Interfaces;
    using Prism.Commands;
    using Prism.Navigation;
    using Prism.Services;
    using QCPR.AdvertisedData.Scoring.Records.Dtos;
    using Settings;

    public class TestResultSummaryPageViewModel : ViewModelBase, IInitializeAsync
    {
        private readonly ISettingsService _settingsService;
        private readonly IExternalOpener _externalOpener;
        private TestResult _testResult;
        private bool _groupingEnabled;
        private int _numberOfGroups;
        private string _selectedGroup;

        public TestResultSummaryPageViewModel(INavigationService navigationService,
            IExternalOpener externalOpener,
            ISettingsService settingsService,
            IPageDialogService dialogService, IAnalyticsService analyticsService) : base(navigationService, dialogService, analyticsService)
        {

            _externalOpener = externalOpener;
            _settingsService = settingsService;

            // canExecute always returns true, so both buttons stay enabled.
            RetryButton = new DelegateCommand(RetryAsync, () => true);
            ContinueButton = new DelegateCommand(ContinueAsync, () => true);
        }

        public DelegateCommand RetryButton { get; }

        public DelegateCommand ContinueButton { get; }

        public TestResult TestResult
        {
            get => _testResult;
            set
            {
                // Recomputed only when a different instance is assigned. With 3 learners,
                // GroupingEnabled is true and NumberOfGroups is 3; with 1 learner, grouping is off
                // and NumberOfGroups is 1.
                if (SetProperty(ref _testResult, value))
                {
                    GroupingEnabled = Settings.NumberOfLearners > 1;
                    NumberOfGroups = Settings.NumberOfLearners;

                    SelectedGroup = TestResult.DataSet.GroupTag;
                }
            }
        }

        public Task InitializeAsync(INavigationParameters parameters)
        {

            // Without the parameter, TestResult stays null and the grouping fields keep their
            // defaults (false, 0 and null).
            if (parameters.GetValue<SubSessionDataSetDto>(NavigationParametersConstants.TestResultSummaryParameters) != null)
            {
                var testResult = parameters.GetValue<SubSessionDataSetDto>(NavigationParametersConstants.TestResultSummaryParameters);
                TestResult = new TestResult(testResult);
            }

            return Task.CompletedTask;
        }

        public void ContinueAsync()
        {
            Zalrevel.PCL.Common.Helpers.Log.Debug("Clicked continue test result page");

            if (_settingsService.OriginatesFromCourseDeliveryPlatform)
            {

                // The app type stored in Settings decides which external app is opened. This
                // page's own navigation stack is not touched.
                _externalOpener.NavigateToApp(Settings.OriginatesFromCourseDeliveryPlatformAppType, true);
            }
            else
            {
                var navigateParameter = new NavigationParameters
                {
                    {NavigationParametersConstants.EndSessionFinalParameters, "ContinueSession"},
                    { NavigationParametersConstants.FromTestResultParameters, true}
                };

                // "../../" goes back two pages in Prism's relative navigation. "ContinueSession"
                // and FromTestResultParameters tell the target page how it was reached.
                NavigationService.NavigateAsync("../../", navigateParameter);
            }
        }

        public void RetryAsync()
        {
            Zalrevel.PCL.Common.Helpers.Log.Debug("Clicked retry test result page");

            var navigateParameter = new NavigationParameters
            {
                {NavigationParametersConstants.EndSessionFinalParameters, "RetrySession"},
                { NavigationParametersConstants.FromTestResultParameters, true}

            };

            // Same two-page return as continue, but with "RetrySession" as the end-session value.
            // The retry path never checks the course delivery platform flag.
            NavigationService.NavigateAsync("../../", navigateParameter);
        }

        public void GoBackToPreviousPageAsync()
        {
            NavigationService.GoBackAsync(animated: false);
        }

        public bool GroupingEnabled
        {
            get => _groupingEnabled;
            set => SetProperty(ref _groupingEnabled, value);
        }
        public int NumberOfGroups
        {
            get => _numberOfGroups;
            set => SetProperty(ref _numberOfGroups, value);
        }
        public string SelectedGroup
        {
            get => _selectedGroup;
            set => SetProperty(ref _selectedGroup, value);
        }
    }
}
