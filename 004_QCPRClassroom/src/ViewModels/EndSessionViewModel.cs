/*
 * Shows the result of a finished training sub-session and decides where the instructor goes next.
 * The result arrives in InitializeAsync as a navigation parameter. Assigning it to SessionResult
 * derives the grouping state from the static learner count and from the result's group tag.
 * Continue and RetryButton then pass a marker string back to the previous page through
 * GoBackAsync. There is one exception: Continue opens the course delivery app instead when the
 * session came from there and the selected group is the final one for the group count, or grouping
 * is off.
 */
using Prism.Commands;
using System;
using Prism.Navigation;
using Prism.Services;
using QCPR.AdvertisedData.Scoring.Records.Dtos;
using QCPRClassroom.Constants;
using static QCPRClassroom.Controls.Buttons.GroupIndividualToggleButtons;
using QCPRClassroom.Controls.ClassroomGrid;
using QCPRClassroom.Controls.Sessions.Debrief.ViewComponents;
using QCPRClassroom.Interfaces;
using QCPRClassroom.Settings;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace QCPRClassroom.ViewModels
{
    public class EndSessionViewModel : ViewModelBase, IInitializeAsync
    {
        private ISettingsService _settingsService;
        private IExternalOpener _externalOpener;




        private SubSessionDataSetDto _sessionResult;

        public SubSessionDataSetDto SessionResult
        {
            get => _sessionResult;
            set
            {
                // SetProperty returns false when the same instance is assigned again, so the
                // grouping state is only recomputed for a new result. A null result leaves the
                // earlier grouping values in place.
                if (SetProperty(ref _sessionResult, value))
                {
                    if (value != null)
                    {
                        // Grouping comes from the static learner count, not from the result. With
                        // 3 learners, GroupingEnabled is true and NumberOfGroups is 3; with 1
                        // learner, they are false and 1.
                        GroupingEnabled = Settings.Settings.NumberOfLearners > 1;
                        NumberOfGroups = Settings.Settings.NumberOfLearners;
                        SelectedGroup = SessionResult.GroupTag;
                        // TabletViewBullet is computed from GroupingEnabled and has no setter, so
                        // its change is announced here by hand.
                        NotifyPropertyChanged(nameof(TabletViewBullet));
                    }
                }
            }
        }
        public CongratulationsOverlay CongratulationsOverlay
        {
            get => _congratulationsOverlay;
            set
            {
                SetProperty(ref _congratulationsOverlay, value);
                NotifyPropertyChanged(nameof(CongratulationsOverlay));
            }
        }
        private CongratulationsOverlay _congratulationsOverlay;


        /// <summary>
        /// The ClassroomGrid Object
        /// </summary>
        public ClassroomGrid ClassroomGrid
        {
            get => _classroomGrid;
            set
            {
                SetProperty(ref _classroomGrid, value);
                NotifyPropertyChanged(nameof(ClassroomGrid));
            }
        }
        private ClassroomGrid _classroomGrid;

        private Mode _currentMode;
        /// <summary>
        /// Read from _selectedIndex: index 0 gives Individual and any other index gives Group. The
        /// setter stores the enum's numeric value as the index.
        /// </summary>
        public Mode ActiveMode
        {
            get
            {
                if (_selectedIndex == 0)
                {
                    return Mode.Individual;
                }
                return Mode.Group;
            }
            set
            {
                _currentMode = value;
                _selectedIndex = (int)value;
            }
        }

        public DelegateCommand<object> BottomMenuRetryContinue { get; private set; }

        public DelegateCommand RetryButton { get; private set; }

        public DelegateCommand ContinueButton { get; private set; }

        public Func<object, bool> ActiveModeChangedType { get; private set; }
        public EndSessionViewModel(INavigationService navigationService, ISettingsService settingsService, IExternalOpener externalOpener, IPageDialogService dialogService,IAnalyticsService analyticsService) : base(navigationService, dialogService, analyticsService)
        {
            _settingsService = settingsService;
            _externalOpener = externalOpener;

            // Both commands can always execute; they differ only in what they do when run.
            RetryButton = new DelegateCommand(RetryAsync, () => true);

            ContinueButton = new DelegateCommand(Continue, () => true);
        }
        public async Task GroupIndividualToggle_ActiveModeChangedAsync(SubSessionDataSetDto testResult)
        {
            var parameters = new NavigationParameters();
            // The current SessionResult is passed on to the summary page under
            // TestResultSummaryParameters.
            parameters.Add(NavigationParametersConstants.TestResultSummaryParameters, SessionResult);
            await NavigationService.NavigateAsync("TestResultSummaryPage", parameters);
        }




        /// <summary>
        /// Goes back with EndSessionFinalParameters set to "RetrySession" so the previous page can
        /// react. GoBackAsync is started but not awaited.
        /// </summary>
        private void RetryAsync()
        {
            var parameters = new NavigationParameters();
            parameters.Add(NavigationParametersConstants.EndSessionFinalParameters, "RetrySession");
            NavigationService.GoBackAsync(parameters);
        }

        /// <summary>
        /// Example: the session came from the course platform, with 2 groups and group B selected,
        /// so the app calls NavigateToApp. With group A instead, it goes back with
        /// "ContinueSession". With grouping off, every session from the platform returns to the
        /// app.
        /// </summary>
        public void Continue()
        {
            var returnToCourse = false;
            if (_settingsService.OriginatesFromCourseDeliveryPlatform == true)
            {
                if ((NumberOfGroups == 3 && SelectedGroup == SelectedGroupConstant.C) ||
                    (NumberOfGroups == 2 && SelectedGroup == SelectedGroupConstant.B) ||
                    (GroupingEnabled == false))
                {
                    returnToCourse = true;
                }
            }
            if (returnToCourse)
            {
                _externalOpener.NavigateToApp(Settings.Settings.OriginatesFromCourseDeliveryPlatformAppType, true);
            }
            else
            {
                var parameters = new NavigationParameters();
                parameters.Add(NavigationParametersConstants.EndSessionFinalParameters, "ContinueSession");
                NavigationService.GoBackAsync(parameters);
            }
        }

        /// <summary>
        /// Only a non-null result under EndSessionInitialParameters is assigned, so a missing
        /// parameter leaves SessionResult as it was. The work is synchronous and a completed task
        /// is returned.
        /// </summary>
        public Task InitializeAsync(INavigationParameters parameters)
        {
            if (parameters.GetValue<SubSessionDataSetDto>(NavigationParametersConstants.EndSessionInitialParameters) != null)
            {
                SessionResult = parameters.GetValue<SubSessionDataSetDto>(NavigationParametersConstants.EndSessionInitialParameters);
            }
            return Task.CompletedTask;
        }
        
        private int _selectedIndex;


        private bool _groupingEnabled;
        public bool GroupingEnabled 
        { 
            get { return _groupingEnabled; }
            set { SetProperty(ref _groupingEnabled, value); }
        }
        private int _numberOfGroups;
        public int NumberOfGroups
        {
            get { return _numberOfGroups; }
            set { SetProperty(ref _numberOfGroups, value); }
        }
        private string _selectedGroup;
        public string SelectedGroup
        {
            get { return _selectedGroup; }
            set { SetProperty(ref _selectedGroup, value); }
        }

        private int _selectedBulletIndex;
        public int SelectedBulletIndex
        {
            get { return _selectedBulletIndex; }
            set { SetProperty(ref _selectedBulletIndex, value); }
        }
        /// <summary>
        /// True on tablets, and on phones only when grouping is off. Change is raised for it from
        /// the SessionResult setter.
        /// </summary>
        public bool TabletViewBullet => (Device.Idiom == TargetIdiom.Tablet || (Device.Idiom == TargetIdiom.Phone && GroupingEnabled == false));
    }
}
