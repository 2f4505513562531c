/*
 * Lets the instructor pick a feedback score threshold of 75, 85 or 95, shown as mutually exclusive
 * Easy, Intermediate and Advanced flags. Each Set method clears the other two flags and writes its
 * threshold to Settings at once, so the page has no separate save step.
 */
using Prism.Commands;
using Prism.Navigation;
using QCPRClassroom.Interfaces;
using QCPRClassroom.Settings;
using Prism.Services;
using QCPRClassroom.Services;

namespace QCPRClassroom.ViewModels
{
    public class SettingsFeedbackThresholdPageViewModel : ViewModelBase
    {
        private bool _isEasy;
        private bool _isIntermediate;
        private bool _isAdvanced;
        /// <summary>
        /// Holds the threshold read at construction; it is used only for the choice below and is
        /// not updated when a level is picked.
        /// </summary>
        private int _scoreThreshold;
        private readonly IPopupService _popupService;

        public SettingsFeedbackThresholdPageViewModel(INavigationService navigationService, IPageDialogService dialogService, IPopupService popupService, IAnalyticsService analyticsService) : base(navigationService, dialogService, analyticsService)
        {
            _popupService = popupService;
            _scoreThreshold = Settings.Settings.ScoreThreshold;

            // Only 85 and 95 map to their own level. Any other stored value, such as 80, falls to
            // SetEasy, which rewrites the setting to 75 as soon as the page model is built.
            if (_scoreThreshold == 85)
            {
                SetIntermediate();
            }
            else if (_scoreThreshold == 95)
            {
                SetAdvanced();
            }
            else
            {
                SetEasy();
            }
        }

        public DelegateCommand BackCommand => new DelegateCommand(() => { NavigationService.GoBackAsync(); });

        public DelegateCommand EasyCommand => new DelegateCommand(SetEasy);

        private void SetEasy()
        {
            IsEasy = true;
            IsIntermediate = false;
            IsAdvanced = false;
            Settings.Settings.ScoreThreshold = 75;
        }

        public DelegateCommand IntermediateCommand => new DelegateCommand(SetIntermediate);

        private void SetIntermediate()
        {
            IsEasy = false;
            IsIntermediate = true;
            IsAdvanced = false;
            Settings.Settings.ScoreThreshold = 85;
        }

        public DelegateCommand AdvancedCommand => new DelegateCommand(SetAdvanced);

        private void SetAdvanced()
        {
            IsEasy = false;
            IsIntermediate = false;
            IsAdvanced = true;
            Settings.Settings.ScoreThreshold = 95;
        }

        public bool IsAdvanced { get => _isAdvanced; set => SetProperty(ref _isAdvanced, value); }

        public bool IsIntermediate { get => _isIntermediate; set => SetProperty(ref _isIntermediate, value); }

        public bool IsEasy { get => _isEasy; set => SetProperty(ref _isEasy, value); }
    }
}
