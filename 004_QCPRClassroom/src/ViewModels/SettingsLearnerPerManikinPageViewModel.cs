/*
 * Lets the instructor choose one, two or three learners per manikin, shown as three exclusive
 * flags. The initial choice is read from Settings.NumberOfLearners. Picks made on the page go to
 * SelectedGroupService.NumberOfGroups rather than being written to Settings here.
 */
using System;
using Prism.Commands;
using Prism.Navigation;
using QCPRClassroom.Interfaces;
using QCPRClassroom.Settings;
using Prism.Services;
using QCPRClassroom.Services;

namespace QCPRClassroom.ViewModels
{
    public class SettingsLearnerPerManikinPageViewModel : ViewModelBase
    {
        private bool _oneLearner;
        private bool _twoLearners;
        private bool _threeLearners;
        private int _numberOfLearners;
        private SelectedGroupService _selectedGroupService;

        public SettingsLearnerPerManikinPageViewModel(INavigationService navigationService, IPageDialogService dialogService, IAnalyticsService analyticsService, SelectedGroupService selectedGroupService) : base(navigationService, dialogService, analyticsService)
        {
            _selectedGroupService = selectedGroupService;
            _numberOfLearners = Settings.Settings.NumberOfLearners;
            // Only sets the flags; nothing is written back during construction.
            ToggleSelectedGroup(_numberOfLearners);
        }

        public DelegateCommand OneLearnerCommand => new DelegateCommand(() => { ToggleAndSaveSelectedGroup(1); });

        public DelegateCommand TwoLearnersCommand => new DelegateCommand(() => { ToggleAndSaveSelectedGroup(2); });

        public DelegateCommand ThreeLeanersCommand => new DelegateCommand(() => { ToggleAndSaveSelectedGroup(3); });

        /// <summary>
        /// Sets each flag by comparison. Exactly one is true for a count from 1 to 3, and all stay
        /// false for any other count, such as 0 or 4.
        /// </summary>
        private void ToggleSelectedGroup(int numberOfLearners)
        {
            _numberOfLearners = numberOfLearners;
            OneLearner = numberOfLearners == 1;
            TwoLearners = numberOfLearners == 2;
            ThreeLearners = numberOfLearners == 3;
        }

        /// <summary>
        /// Flags update first, then the service receives the same count.
        /// </summary>
        private void ToggleAndSaveSelectedGroup(int numberOfLearners)
        {
            ToggleSelectedGroup(numberOfLearners);
            _selectedGroupService.NumberOfGroups = numberOfLearners;
        }

        public bool OneLearner { get => _oneLearner; set => SetProperty(ref _oneLearner, value); }

        public bool TwoLearners { get => _twoLearners; set => SetProperty(ref _twoLearners, value); }

        public bool ThreeLearners { get => _threeLearners; set => SetProperty(ref _threeLearners, value); }

        public DelegateCommand BackCommand => new DelegateCommand(async () => { await NavigationService.GoBackAsync(); });

        /// <summary>
        /// These lifecycle overrides only call the base behaviour.
        /// </summary>
        public override void OnAppearing()
        {
            base.OnAppearing();
        }

        public override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
        }
    }
}
