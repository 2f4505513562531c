/*
 * Drives the onboarding page where the classroom grid is set up: a manikin range of 1–42 or 43–84,
 * and a small, medium or large layout. Each choice is written straight into the static
 * ClassroomGridSettings, not kept only in the view model. The constructor preselects a layout from
 * the saved manikin count, restores the saved range toggle, and builds the preview images and
 * accessibility labels for that range and orientation. While the page is visible, it listens for
 * system font-size changes. When text is scaled above 1, it limits the options and forces the
 * small layout.
 */
using System;
using System.Threading.Tasks;
using Zalrevel.Accessibility.Services;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using QCPRClassroom.Constants;
using QCPRClassroom.Controls.ClassroomLayout;
using QCPRClassroom.Interfaces;
using QCPRClassroom.Language;
using QCPRClassroom.Settings;
using Xamarin.Forms;

namespace QCPRClassroom.ViewModels
{
    public class OnboardingClassroomSetupPageViewModel : ViewModelBase
    {

        private string _titleText;
        private bool _isFirstToggleSelected;
        private bool _isSecondToggleSelected;
        private bool _isSmallGridSelected;
        private bool _isMediumGridSelected;
        private bool _isLargeGridSelected;
        private string _smallImageSource;
        private string _mediumImageSource;
        private string _largeImageSource;
        private GridOrientation _orientation;
        private string _smallAutomationProperties;
        private string _mediumAutomationProperties;
        private string _largeAutomationProperties;
        private readonly IPopupService _popupService;
        private string _firstToogleAutomationPropertiesSelectedState;
        private string _secondToogleAutomationPropertiesSelectedState;
        private IFontSizeSubscriber _fontSizeSubscriber;
        private bool _onboardingSelectNo;
        private bool _onboardingClassroomSetup;
        private bool _onboardingRename;
        private bool _onboardingFirmwareUpdate;
        private bool _onboardingIntroductionFirst;
        private bool _onboardingIntroductionSecond;

        private bool _limitedGridOptions;

        /// <summary>
        /// Order matters here. The layout preselection runs before the range toggle, and the toggle
        /// calls UpdateImageSource so the previews match the restored range. The font-size
        /// subscriber is fetched last and is used only once OnAppearing runs.
        /// </summary>
        public OnboardingClassroomSetupPageViewModel(INavigationService navigationService, IPageDialogService dialogService, IPopupService popupService, IAnalyticsService analyticsService) : base(navigationService, dialogService, analyticsService)
        {
            _popupService = popupService;
            // The saved manikin count fills the localized heading; for example, a count of 25 goes
            // into the SetupClassroomHeadingWithCount format.
            TitleText = string.Format(Localization.SetupClassroomHeadingWithCount, Settings.Settings.NumberOfManikins);

            _pageIndex();
            _preSelectGridLayout();

            if (ClassroomGridSettings.ManikinRangeSet == ManikinNumberRange.FortyThreeToEightyFour)
            {
                SecondToggleAction();
            }
            else
            {
                FirstToggleAction();
            }

            UpdateImageSource();

            _fontSizeSubscriber = DependencyService.Get<IFontSizeSubscriber>();
        }

        /// <summary>
        /// Marks this page as the current onboarding step: of the six step flags, only
        /// OnboardingClassroomSetup is set. The fields are written directly because this runs from
        /// the constructor, before any binding exists.
        /// </summary>
        private void _pageIndex()
        {
            _onboardingSelectNo = false;
            _onboardingClassroomSetup = true;
            _onboardingRename = false;
            _onboardingFirmwareUpdate = false;
            _onboardingIntroductionFirst = false;
            _onboardingIntroductionSecond = false;
        }

        public bool OnboardingSelectNo
        {
            get { return _onboardingSelectNo; }
            set { SetProperty(ref _onboardingSelectNo, value); }
        }

        public bool OnboardingClassroomSetup
        {
            get { return _onboardingClassroomSetup; }
            set { SetProperty(ref _onboardingClassroomSetup, value); }
        }

        public bool OnboardingRename
        {
            get { return _onboardingRename; }
            set { SetProperty(ref _onboardingRename, value); }
        }

        public bool OnboardingFirmwareUpdate
        {
            get { return _onboardingFirmwareUpdate; }
            set { SetProperty(ref _onboardingFirmwareUpdate, value); }
        }

        public bool OnboardingIntroductionFirst
        {
            get { return _onboardingIntroductionFirst; }
            set { SetProperty(ref _onboardingIntroductionFirst, value); }
        }

        public bool OnboardingIntroductionSecond
        {
            get { return _onboardingIntroductionSecond; }
            set { SetProperty(ref _onboardingIntroductionSecond, value); }
        }

        /// <summary>
        /// Read from settings on every get rather than cached.
        /// </summary>
        public int SelectedNumberOfManikins => Settings.Settings.NumberOfManikins;     

        /// <summary>
        /// Maps the saved count to a layout, and each action also writes GridSizeSlected. For
        /// example, 1–20 gives small (20), 25 falls in 21–30 and gives medium (30), and 31–42 gives
        /// large (42). A count of 0 or above 42 matches no branch, so no layout flag is set and
        /// GridSizeSlected keeps its previous value.
        /// </summary>
        private void _preSelectGridLayout()
        {
            if (Settings.Settings.NumberOfManikins >= 1 && Settings.Settings.NumberOfManikins <= 20)
            {
                SmallGridImageAction();
            }
            else if (Settings.Settings.NumberOfManikins >= 21 && Settings.Settings.NumberOfManikins <= 30)
            {
                MediumGridImageAction();
            }
            else if (Settings.Settings.NumberOfManikins >= 31 && Settings.Settings.NumberOfManikins <= 42)
            {
                LargeGridImageAction();
            };

        }

        public string TitleText
        {
            get { return _titleText; }
            set { SetProperty(ref _titleText, value); }
        }

        public DelegateCommand BackCommand => new DelegateCommand(async () =>
        {
            await NavigationService.GoBackAsync();
        });
        public DelegateCommand SkipCommand => new DelegateCommand(async () =>
        {
            await SkipActionAsync();
        });

        /// <summary>
        /// Offers to leave onboarding. Only when the popup returns false is ShowOnBoarding turned
        /// off and the app sent to the main page; otherwise the user stays on this step.
        /// </summary>
        private async Task SkipActionAsync()
        {
            var answer = await _popupService.ShowPopupAsync(
                Localization.Continue, Localization.Skip,
                Localization.OnboardingSkipMessage,
                Localization.OnboardingSkipHeader,
                true);
            if (!answer)
            {
                // Cleared before navigating, so onboarding is already off when the main page
                // loads.
                Settings.Settings.ShowOnBoarding = false;
                await NavigationService.NavigateAsync(NavigationConstants.GoToMainPageWithNavigationPage);
            }

        }

        public DelegateCommand NextCommand => new DelegateCommand(async () =>
        {
            await NextActionAsync();
        });

        /// <summary>
        /// The next onboarding step is renaming manikins.
        /// </summary>
        private async Task NextActionAsync()
        {
            await NavigationService.NavigateAsync(NavigationConstants.OnboardingRenameManikinPage);
        }


        /// <summary>
        /// The previews are rebuilt on every assignment, even when the value is unchanged, because
        /// UpdateImageSource runs regardless of SetProperty's result.
        /// </summary>
        public GridOrientation Orientation
        {
            get { return _orientation; }
            set
            {
                SetProperty(ref _orientation, value);

                UpdateImageSource();
            }
        }

        /// <summary>
        /// Picks one of four image sets from orientation × range, with matching accessibility
        /// labels. GridOrientationSlected records 0 for landscape and 1 for any other orientation.
        /// Both toggle actions call this method because the image set depends on the range.
        /// </summary>
        private void UpdateImageSource()
        {
            if (Orientation == GridOrientation.Landscape)
            {
                // The labels give each layout's capacity within the range: 20, 30 or 42 in the
                // first range, and 62, 72 or 84 in the second.
                if (ClassroomGridSettings.ManikinRangeSet == ManikinNumberRange.OneToFortyTwo)
                {
                    SmallImageSource = AppConstants.SmallImageLandscapeOneToTwentySource;
                    MediumImageSource = AppConstants.MediumImageLandscapeOneToTwentySource;
                    LargeImageSource = AppConstants.LargeImageLandscapeOneToTwentySource;

                    SmallAutomationProperties = "1 to 20 landscape grid";
                    MediumAutomationProperties = "1 to 30 landscape grid";
                    LargeAutomationProperties = "1 to 42 landscape grid";
                }
                else
                {
                    SmallImageSource = AppConstants.SmallImageLandscapeFourtyThreeToEightyFourSource;
                    MediumImageSource = AppConstants.MediumImageLandscapeFourtyThreeToEightyFourSource;
                    LargeImageSource = AppConstants.LargeImageLandscapeFourtyThreeToEightyFourSource;

                    SmallAutomationProperties = "43 to 62 landscape grid";
                    MediumAutomationProperties = "43 to 72 landscape grid";
                    LargeAutomationProperties = "43 to 84 landscape grid";
                }

                ClassroomGridSettings.GridOrientationSlected = 0;
            }
            else
            {
                if (ClassroomGridSettings.ManikinRangeSet == ManikinNumberRange.OneToFortyTwo)
                {
                    SmallImageSource = AppConstants.SmallImagePortraitOneToTwentySource;
                    MediumImageSource = AppConstants.MediumImagePortraitOneToTwentySource;
                    LargeImageSource = AppConstants.LargeImagePortraitOneToTwentySource;

                    SmallAutomationProperties = "1 to 20 Portrait grid";
                    MediumAutomationProperties = "1 to 30 Portrait grid";
                    LargeAutomationProperties = "1 to 42 Portrait grid";
                }
                else
                {
                    SmallImageSource = AppConstants.SmallImagePortraitFourtyThreeToEightyFourSource;
                    MediumImageSource = AppConstants.MediumImagePortraitFourtyThreeToEightyFourSource;
                    LargeImageSource = AppConstants.LargeImagePortraitFourtyThreeToEightyFourSource;

                    SmallAutomationProperties = "43 to 62 Portrait grid";
                    MediumAutomationProperties = "43 to 72 Portrait grid";
                    LargeAutomationProperties = "43 to 84 Portrait grid";
                }

                ClassroomGridSettings.GridOrientationSlected = 1;
            }

        }

        public string SmallImageSource
        {
            get { return _smallImageSource; }
            set { SetProperty(ref _smallImageSource, value); }
        }
        public string MediumImageSource
        {
            get { return _mediumImageSource; }
            set { SetProperty(ref _mediumImageSource, value); }
        }
        public string LargeImageSource
        {
            get { return _largeImageSource; }
            set { SetProperty(ref _largeImageSource, value); }
        }
        public string SmallAutomationProperties
        {
            get { return _smallAutomationProperties; }
            set { SetProperty(ref _smallAutomationProperties, value); }
        }
        public string MediumAutomationProperties
        {
            get { return _mediumAutomationProperties; }
            set { SetProperty(ref _mediumAutomationProperties, value); }
        }
        public string LargeAutomationProperties
        {
            get { return _largeAutomationProperties; }
            set { SetProperty(ref _largeAutomationProperties, value); }
        }

        public DelegateCommand SmallGridImageButton => new DelegateCommand(SmallGridImageAction);
        /// <summary>
        /// Each of the three grid actions leaves exactly one selection flag true and stores the
        /// layout's capacity: 20 for small.
        /// </summary>
        private void SmallGridImageAction()
        {
            IsSmallGridSelected = true;
            IsMediumGridSelected = false;
            IsLargeGridSelected = false;

            ClassroomGridSettings.GridSizeSlected = 20;
        }

        public DelegateCommand MediumGridImageButton => new DelegateCommand(MediumGridImageAction);

        /// <summary>
        /// Medium layout, capacity 30.
        /// </summary>
        private void MediumGridImageAction()
        {
            IsSmallGridSelected = false;
            IsMediumGridSelected = true;
            IsLargeGridSelected = false;

            ClassroomGridSettings.GridSizeSlected = 30;
        }

        public DelegateCommand LargeGridImageButton => new DelegateCommand(LargeGridImageAction);

        /// <summary>
        /// Large layout, capacity 42.
        /// </summary>
        private void LargeGridImageAction()
        {
            IsSmallGridSelected = false;
            IsMediumGridSelected = false;
            IsLargeGridSelected = true;

            ClassroomGridSettings.GridSizeSlected = 42;
        }
        public bool IsSmallGridSelected
        {
            get { return _isSmallGridSelected; }
            set { SetProperty(ref _isSmallGridSelected, value); }
        }
        public bool IsMediumGridSelected
        {
            get { return _isMediumGridSelected; }
            set { SetProperty(ref _isMediumGridSelected, value); }
        }
        public bool IsLargeGridSelected
        {
            get { return _isLargeGridSelected; }
            set { SetProperty(ref _isLargeGridSelected, value); }
        }

        public string FirstToogleAutomationPropertiesSelectedState
        {
            get { return _firstToogleAutomationPropertiesSelectedState; }
            set { SetProperty(ref _firstToogleAutomationPropertiesSelectedState, value); }
        }

        public string SecondToogleAutomationPropertiesSelectedState
        {
            get { return _secondToogleAutomationPropertiesSelectedState; }
            set { SetProperty(ref _secondToogleAutomationPropertiesSelectedState, value); }
        }

        public DelegateCommand FirstToggleCommand => new DelegateCommand(FirstToggleAction);
        /// <summary>
        /// Selects the 1–42 range. It sets the accessibility selected state for both toggles, keeps
        /// the two flags mutually exclusive, saves the range, and then rebuilds the previews for
        /// that range.
        /// </summary>
        private void FirstToggleAction()
        {
            FirstToogleAutomationPropertiesSelectedState = Localization.Selected;
            SecondToogleAutomationPropertiesSelectedState = Localization.NotSelected;
            IsFirstToggleSelected = true;
            IsSecondToggleSelected = false;
            ClassroomGridSettings.ManikinRangeSet = ManikinNumberRange.OneToFortyTwo;
            UpdateImageSource();
        }

        public DelegateCommand SecondToggleCommand => new DelegateCommand(SecondToggleAction);
        /// <summary>
        /// Mirror of FirstToggleAction for the 43–84 range.
        /// </summary>
        private void SecondToggleAction()
        {
            FirstToogleAutomationPropertiesSelectedState = Localization.NotSelected;
            SecondToogleAutomationPropertiesSelectedState = Localization.Selected;
            IsFirstToggleSelected = false;
            IsSecondToggleSelected = true;
            ClassroomGridSettings.ManikinRangeSet = ManikinNumberRange.FortyThreeToEightyFour;
            UpdateImageSource();
        }

        public bool IsFirstToggleSelected
        {
            get { return _isFirstToggleSelected; }
            set { SetProperty(ref _isFirstToggleSelected, value); }
        }
        public bool IsSecondToggleSelected
        {
            get { return _isSecondToggleSelected; }
            set { SetProperty(ref _isSecondToggleSelected, value); }
        }

        /// <summary>
        /// True while system text is scaled above 1; CheckActualTextSize sets it.
        /// </summary>
        public bool LimitedGridOptions
        {
            get { return _limitedGridOptions; }
            set { SetProperty(ref _limitedGridOptions, value); }
        }
        /// <summary>
        /// Removing the handler before adding it keeps a single subscription when the page appears
        /// more than once without disappearing in between.
        /// </summary>
        public override void OnAppearing()
        {
            base.OnAppearing();
            CheckActualTextSize();
            _fontSizeSubscriber.FontSizeChanged -= FontSizeHasChanged;
            _fontSizeSubscriber.FontSizeChanged += FontSizeHasChanged;
        }

        /// <summary>
        /// Unsubscribed here so font changes on other pages do not reset this page's layout choice.
        /// </summary>
        public override void OnDisappearing()
        {
            _fontSizeSubscriber.FontSizeChanged -= FontSizeHasChanged;
            base.OnDisappearing();
        }

        private void FontSizeHasChanged(object sender, FontSizeChangedEventArgs e)
        {
            CheckActualTextSize();
        }

        /// <summary>
        /// For example, a scale of 1.3 sets LimitedGridOptions and forces the small layout, with
        /// GridSizeSlected at 20. When the scale returns to 1, only the flag is cleared; the small
        /// selection stays until the user picks another layout.
        /// </summary>
        private void CheckActualTextSize()
        {
            LimitedGridOptions = _fontSizeSubscriber.GetScale() > 1;
            if (LimitedGridOptions)
            {
                SmallGridImageAction();
            }
        }
    }
}
