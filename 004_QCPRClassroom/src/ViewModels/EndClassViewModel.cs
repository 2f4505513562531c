/*
 * Receives the class scoring data set by navigation and forwards it to the individual score page.
 * InitializeAsync stores the set and adds it to the parameter object kept for the command. The
 * command therefore carries data only if initialization found a set; otherwise it navigates with
 * empty parameters.
 */
using System.Threading.Tasks;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using QCPR.AdvertisedData.Scoring.Records.Dtos;
using QCPRClassroom.Constants;
using QCPRClassroom.Interfaces;

namespace QCPRClassroom.ViewModels
{
    public class EndClassViewModel : ViewModelBase, IInitializeAsync
    {
        private ScoringDataSetDto _classroomDataSet;
        private NavigationParameters _navigationParameters;

        public ScoringDataSetDto ClassroomDataSet => _classroomDataSet;

        public EndClassViewModel(INavigationService navigationService, IPageDialogService dialogService, IAnalyticsService analyticsService)
            : base(navigationService, dialogService, analyticsService)
        {
            _navigationParameters = new NavigationParameters();
        }

        public Task InitializeAsync(INavigationParameters parameters)
        {
            if (parameters.GetValue<ScoringDataSetDto>(NavigationParametersConstants.EndClassInitialParameters) != null)
            {
                _classroomDataSet = parameters.GetValue<ScoringDataSetDto>(NavigationParametersConstants.EndClassInitialParameters);
                // The data set is added under the key that ClassSummaryIndividualScoreViewModel
                // reads in its InitializeAsync.
                _navigationParameters.Add(NavigationParametersConstants.ClassSummaryIndividualScoreInitialParameters, _classroomDataSet);
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// A new command is created on each read, but all of them share the same parameter object
        /// filled during initialization.
        /// </summary>
        public DelegateCommand GotoSessionSummaryIndividualScorePage => new DelegateCommand(async () =>
        {
            await NavigationService.NavigateAsync(NavigationConstants.GoToClassSummaryIndividualScorePage, _navigationParameters);
        });
    }
}
