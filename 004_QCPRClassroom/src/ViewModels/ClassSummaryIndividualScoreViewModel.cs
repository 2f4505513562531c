/*
 * Shows the individual scores of one learner group, taken from a scoring data set passed in by
 * navigation. The constructor picks the starting group from the learner-count setting.
 * InitializeAsync stores the data set and filters it. Each later change of ToggleGroupText resets
 * the bullet index and filters again through UpdateList, which keeps Summaries,
 * ShowNoDataForGroupMessage and NoDataForGroupText in step. Two commands leave the page: one
 * returns to the root with a new-class marker, the other hands the same data set to the class
 * summary page.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using QCPR.AdvertisedData.Scoring.Records.Dtos;
using QCPRClassroom.Constants;
using QCPRClassroom.Interfaces;
using QCPRClassroom.Settings;

namespace QCPRClassroom.ViewModels
{
    public class ClassSummaryIndividualScoreViewModel : ViewModelBase, IInitializeAsync
    {
        private ScoringDataSetDto _classroomDataSet;
        public ScoringDataSetDto ClassRoomDataset => _classroomDataSet;
        private int _numberOfGroups = 1;
        private bool _groupingEnabled;
        private string _groupTag;
        private int _selectedBulletIndex;
        private IList<IndividualSummaryDto> _summaries;
        private bool _showNoDataForGroupMessage;
        private string _noDataForGroupText = "";

        public ClassSummaryIndividualScoreViewModel(INavigationService navigationService, IPageDialogService dialogService, IAnalyticsService analyticsService)
            : base(navigationService, dialogService, analyticsService)
        {
            // With more than one learner the page starts on group "A"; otherwise the tag is null.
            // Setting the tag already runs UpdateList, but no data set is stored yet, so Summaries
            // becomes null and the no-data message stays hidden.
            if (Settings.Settings.NumberOfLearners > 1)
            {
                ToggleGroupText = "A";
                GroupingEnabled = true;
            }
            else
            {
                ToggleGroupText = null;
                GroupingEnabled = false;
            }

            // Mirrors the learner count, so 3 learners give 3 groups.
            NumberOfGroups = Settings.Settings.NumberOfLearners;
        }

        /// <summary>
        /// A new command is built on every read of the property, and the navigation task is started
        /// without being awaited.
        /// </summary>
        public DelegateCommand GotToNewClassAsync => new DelegateCommand(() =>
        {
            var parameters = new NavigationParameters
            {
                {NavigationParametersConstants.EndSessionFinalParameters, "newClass"}
            };
            NavigationService.GoBackToRootAsync(parameters);
        });

        public Task InitializeAsync(INavigationParameters parameters)
        {
            // Only a non-null data set replaces the stored one and triggers filtering, so a
            // missing parameter leaves Summaries null and the page empty.
            if (parameters.GetValue<ScoringDataSetDto>(NavigationParametersConstants.ClassSummaryIndividualScoreInitialParameters) != null)
            {
                _classroomDataSet = parameters.GetValue<ScoringDataSetDto>(NavigationParametersConstants.ClassSummaryIndividualScoreInitialParameters);
                UpdateList();
            }
            return Task.CompletedTask;
        }

        public DelegateCommand GoToSessionSummaryAsync => new DelegateCommand(() =>
        {
            var parameters = new NavigationParameters
            {
                {NavigationParametersConstants.ClassSummaryPageInitialParameters, _classroomDataSet}
            };
            // The two false arguments turn off modal navigation and animation.
            NavigationService.NavigateAsync(NavigationConstants.ClassSummaryPage, parameters, false, false);
        });

        public bool GroupingEnabled
        {
            get => _groupingEnabled;
            set => SetProperty(ref _groupingEnabled, value);
        }

        public int NumberOfGroups
        {
            get => _numberOfGroups;
            private set => SetProperty(ref _numberOfGroups, value);
        }

        public string ToggleGroupText
        {
            get => _groupTag;
            set
            {
                // SetProperty returns false when the tag is unchanged, so setting the same group
                // again neither resets the bullet index nor filters again.
                if (!SetProperty(ref _groupTag, value)) return;
                SelectedBulletIndex = 0;
                UpdateList();
            }
        }

        public int SelectedBulletIndex
        {
            get => _selectedBulletIndex;
            set => SetProperty(ref _selectedBulletIndex, value);
        }

        public IList<IndividualSummaryDto> Summaries
        {
            get => _summaries;
            set => SetProperty(ref _summaries, value);
        }

        private void UpdateList()
        {
            // Matching uses plain string equality on GroupTag; with a null tag only summaries
            // whose GroupTag is null are kept. When either the data set or its summaries list is
            // null, the whole chain yields null.
            Summaries = ClassRoomDataset?.IndividualsSummaries?.Where(x => x.GroupTag == ToggleGroupText).ToList();

            // A null list compares as not equal to 0, so only an empty filter result shows the
            // message, e.g. "No data registered for group B".
            if (Summaries?.Count() == 0)
            {
                NoDataForGroupText = "No data registered for group " + ToggleGroupText;
                ShowNoDataForGroupMessage = true;
            }
            else
            {
                ShowNoDataForGroupMessage = false;
            }
        }

        public bool ShowNoDataForGroupMessage
        {
            get => _showNoDataForGroupMessage;
            set => SetProperty(ref _showNoDataForGroupMessage, value);
        }

        public string NoDataForGroupText
        {
            get => _noDataForGroupText;
            set => SetProperty(ref _noDataForGroupText, value);
        }
    }
}
