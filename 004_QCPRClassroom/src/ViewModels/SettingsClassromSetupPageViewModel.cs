/*
 * Drives the classroom setup page: the grid orientation, the grid size (twenty, thirty or
 * forty-two manikins) and which manikin number range, 1–42 or 43–84, the grid covers. Every choice
 * is written straight to ClassroomGridSettings, and the constructor reads those settings back to
 * rebuild the page state. UpdateImageSource reads the saved orientation and range to pick the
 * three preview images and their spoken labels, so the range toggles store the range before
 * calling it. Each size or toggle action keeps its boolean flags and its "Selected"/"Not Selected"
 * accessibility strings mutually exclusive. When the system font scale is above 1.0,
 * LimitedGridOptions is raised and the small grid is selected and saved.
 */
namespace QCPRClassroom.ViewModels
{
    using Controls.ClassroomLayout;
    using Interfaces;
    using Zalrevel.Accessibility.Services;
    using Prism.Commands;
    using Prism.Navigation;
    using Prism.Services;
    using Settings;
    using Xamarin.Forms;
    using static Constants.AppConstants;

    public class SettingsClassromSetupPageViewModel : ViewModelBase
    {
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
        private string _smallAutomationPropertiesSelectedState;
        private string _mediumAutomationPropertiesSelectedState;
        private string _largeAutomationPropertiesSelectedState;
        private string _firstToogleAutomationPropertiesSelectedState;
        private string _secondToogleAutomationPropertiesSelectedState;
        private readonly IPopupService _popupService;
        /// <summary>
        /// Spoken state strings assigned to the *SelectedState properties. After any action, each
        /// group of states holds exactly one Selected.
        /// </summary>
        private const string Selected = "Selected";
        private const string NotSelected = "Not Selected";

        /// <summary>
        /// Font scale source, resolved from DependencyService at the end of the constructor.
        /// OnAppearing attaches its FontSizeChanged handler and OnDisappearing detaches it.
        /// </summary>
        private IFontSizeSubscriber _fontSizeSubscriber;

        public SettingsClassromSetupPageViewModel(INavigationService navigationService,
            IPageDialogService dialogService,
            IPopupService popupService, IAnalyticsService analyticsService) : base(navigationService, dialogService, analyticsService)
        {
            _popupService = popupService;


            // All three size states start as Not Selected, so an unrecognised stored size leaves
            // none selected. The switch below marks at most one.
            SmallAutomationPropertiesSelectedState = NotSelected;
            MediumAutomationPropertiesSelectedState = NotSelected;
            LargeAutomationPropertiesSelectedState = NotSelected;

            // Setting Orientation already runs UpdateImageSource with whatever range is currently
            // saved. The toggle calls below run it again once the range is settled.
            Orientation = (GridOrientation)ClassroomGridSettings.GridOrientationSlected;
            // Only the stored values for Twenty, Thirty and FortyTwo select a size. Any other
            // value falls to default and leaves all three size flags false.
            switch ((AmountOfManikins)ClassroomGridSettings.GridSizeSlected)
            {
                case AmountOfManikins.Twenty:
                    IsSmallGridSelected = true;
                    SmallAutomationPropertiesSelectedState = Selected;
                    break;
                case AmountOfManikins.Thirty:
                    IsMediumGridSelected = true;
                    MediumAutomationPropertiesSelectedState = Selected;
                    break;
                case AmountOfManikins.FortyTwo:
                    IsLargeGridSelected = true;
                    LargeAutomationPropertiesSelectedState = Selected;
                    break;
                default:
                    break;
            }

            // Any stored range other than FortyThreeToEightyFour takes the first-toggle branch.
            // That branch writes OneToFortyTwo back to the settings, so an unset or unknown range
            // is saved as 1–42.
            if (ClassroomGridSettings.ManikinRangeSet == ManikinNumberRange.FortyThreeToEightyFour)
            {
                SecondToggleAction();
                UpdateImageSource();
            }
            else
            {
                FirstToggleAction();
                UpdateImageSource();
            }

            _fontSizeSubscriber = DependencyService.Get<IFontSizeSubscriber>();

        }

        public override void OnAppearing()
        {
            base.OnAppearing();

            // Checks the scale on every appearance, because the font size may have changed while
            // the page was hidden.
            CheckActualTextSize();
            // Removing the handler before adding it keeps a single subscription when OnAppearing
            // runs more than once without OnDisappearing in between.
            _fontSizeSubscriber.FontSizeChanged -= FontSizeHasChanged;
            _fontSizeSubscriber.FontSizeChanged += FontSizeHasChanged;
        }

        public override void OnDisappearing()
        {
            _fontSizeSubscriber.FontSizeChanged -= FontSizeHasChanged;
            base.OnDisappearing();
        }

        private void FontSizeHasChanged(object sender, FontSizeChangedEventArgs e)
        {
            CheckActualTextSize();
        }
        private void CheckActualTextSize()
        {
            // A scale of exactly 1.0 counts as normal and leaves the current selection as it is. A
            // scale of 1.3, for example, sets LimitedGridOptions and forces the small grid,
            // overwriting the saved size with Twenty.
            LimitedGridOptions = _fontSizeSubscriber.GetScale() > 1.0;

            if (LimitedGridOptions)
            {
                SmallGridImageAction();
            }
        }
        /// <summary>
        /// True while the font scale is above 1.0. Only CheckActualTextSize sets it.
        /// </summary>
        private bool _limitedGridOptions;
        public bool LimitedGridOptions
        {
            get => _limitedGridOptions;
            set => SetProperty(ref _limitedGridOptions, value);
        }


        public GridOrientation Orientation
        {
            get => _orientation;
            set
            {
                // The image refresh runs even when SetProperty reports no change. Assigning the
                // same orientation therefore still rewrites the images, the labels and the saved
                // orientation.
                SetProperty(ref _orientation, value);
                UpdateImageSource();
            }
        }

        /// <summary>
        /// Chooses one of four image and label sets from the orientation and the saved range, then
        /// saves the orientation. In the second range the labels count the same sizes from 43:
        /// small covers 43 to 62 (20 manikins), medium 43 to 72 (30) and large 43 to 84 (42).
        /// </summary>
        private void UpdateImageSource()
        {
            if (Orientation == GridOrientation.Landscape)
            {
                if (ClassroomGridSettings.ManikinRangeSet == ManikinNumberRange.OneToFortyTwo)
                {
                    SmallImageSource = SmallImageLandscapeOneToTwentySource;
                    MediumImageSource = MediumImageLandscapeOneToTwentySource;
                    LargeImageSource = LargeImageLandscapeOneToTwentySource;

                    SmallAutomationProperties = "1 to 20 landscape grid";
                    MediumAutomationProperties = "1 to 30 landscape grid";
                    LargeAutomationProperties = "1 to 42 landscape grid";

                }
                else
                {
                    SmallImageSource = SmallImageLandscapeFourtyThreeToEightyFourSource;
                    MediumImageSource = MediumImageLandscapeFourtyThreeToEightyFourSource;
                    LargeImageSource = LargeImageLandscapeFourtyThreeToEightyFourSource;

                    SmallAutomationProperties = "43 to 62 landscape grid";
                    MediumAutomationProperties = "43 to 72 landscape grid";
                    LargeAutomationProperties = "43 to 84 landscape grid";

                }

                // Orientation is persisted here rather than in the setter, so every call of this
                // method also saves the current orientation.
                ClassroomGridSettings.GridOrientationSlected = (int)GridOrientation.Landscape;
            }
            else
            {
                if (ClassroomGridSettings.ManikinRangeSet == ManikinNumberRange.OneToFortyTwo)
                {
                    SmallImageSource = SmallImagePortraitOneToTwentySource;
                    MediumImageSource = MediumImagePortraitOneToTwentySource;
                    LargeImageSource = LargeImagePortraitOneToTwentySource;

                    SmallAutomationProperties = "1 to 20 Portrait grid";
                    MediumAutomationProperties = "1 to 30 Portrait grid";
                    LargeAutomationProperties = "1 to 42 Portrait grid";
                }
                else
                {
                    SmallImageSource = SmallImagePortraitFourtyThreeToEightyFourSource;
                    MediumImageSource = MediumImagePortraitFourtyThreeToEightyFourSource;
                    LargeImageSource = LargeImagePortraitFourtyThreeToEightyFourSource;

                    SmallAutomationProperties = "43 to 62 Portrait grid";
                    MediumAutomationProperties = "43 to 72 Portrait grid";
                    LargeAutomationProperties = "43 to 84 Portrait grid";
                }

                ClassroomGridSettings.GridOrientationSlected = (int)GridOrientation.Portrait;
            }
        }


        public DelegateCommand BackCommand => new DelegateCommand(async () =>
        {
            await NavigationService.GoBackAsync(animated: false);
        });

        public string SmallImageSource
        {
            get => _smallImageSource;
            set => SetProperty(ref _smallImageSource, value);
        }

        public string MediumImageSource
        {
            get => _mediumImageSource;
            set => SetProperty(ref _mediumImageSource, value);
        }

        public string LargeImageSource
        {
            get => _largeImageSource;
            set => SetProperty(ref _largeImageSource, value);
        }

        public string SmallAutomationProperties
        {
            get => _smallAutomationProperties;
            set => SetProperty(ref _smallAutomationProperties, value);
        }

        public string MediumAutomationProperties
        {
            get => _mediumAutomationProperties;
            set => SetProperty(ref _mediumAutomationProperties, value);
        }

        public string LargeAutomationProperties
        {
            get => _largeAutomationProperties;
            set => SetProperty(ref _largeAutomationProperties, value);
        }

        public string SmallAutomationPropertiesSelectedState
        {
            get => _smallAutomationPropertiesSelectedState;
            set => SetProperty(ref _smallAutomationPropertiesSelectedState, value);
        }

        public string MediumAutomationPropertiesSelectedState
        {
            get => _mediumAutomationPropertiesSelectedState;
            set => SetProperty(ref _mediumAutomationPropertiesSelectedState, value);
        }

        public string LargeAutomationPropertiesSelectedState
        {
            get => _largeAutomationPropertiesSelectedState;
            set => SetProperty(ref _largeAutomationPropertiesSelectedState, value);
        }

        public string FirstToogleAutomationPropertiesSelectedState
        {
            get => _firstToogleAutomationPropertiesSelectedState;
            set => SetProperty(ref _firstToogleAutomationPropertiesSelectedState, value);
        }

        public string SecondToogleAutomationPropertiesSelectedState
        {
            get => _secondToogleAutomationPropertiesSelectedState;
            set => SetProperty(ref _secondToogleAutomationPropertiesSelectedState, value);
        }

        /// <summary>
        /// Each command property creates a new DelegateCommand when read. The work sits in the
        /// matching action method so other code can call it directly, as CheckActualTextSize does
        /// with the small grid.
        /// </summary>
        public DelegateCommand SmallGridImageButton => new DelegateCommand(() =>
        {
            SmallGridImageAction();
        });

        /// <summary>
        /// Marks small as selected and the other two as not selected in both flags and spoken
        /// states, then saves Twenty as the grid size.
        /// </summary>
        private void SmallGridImageAction()
        {

            IsSmallGridSelected = true;
            SmallAutomationPropertiesSelectedState = Selected;

            MediumAutomationPropertiesSelectedState = NotSelected;
            LargeAutomationPropertiesSelectedState = NotSelected;


            IsMediumGridSelected = false;
            IsLargeGridSelected = false;

            ClassroomGridSettings.GridSizeSlected = (int)AmountOfManikins.Twenty;
        }

        public DelegateCommand MediumGridImageButton => new DelegateCommand(() =>
        {
            MediumGridImageAction();
        });

        /// <summary>
        /// Same pattern as the small action, with medium selected and Thirty saved.
        /// </summary>
        private void MediumGridImageAction()
        {
            IsSmallGridSelected = false;
            IsMediumGridSelected = true;
            IsLargeGridSelected = false;

            SmallAutomationPropertiesSelectedState = NotSelected;
            MediumAutomationPropertiesSelectedState = Selected;
            LargeAutomationPropertiesSelectedState = NotSelected;

            ClassroomGridSettings.GridSizeSlected = (int)AmountOfManikins.Thirty;
        }

        public DelegateCommand LargeGridImageButton => new DelegateCommand(() =>
        {
            LargeGridImageAction();
        });

        /// <summary>
        /// Same pattern again, with large selected and FortyTwo saved.
        /// </summary>
        private void LargeGridImageAction()
        {
            IsSmallGridSelected = false;
            IsMediumGridSelected = false;
            IsLargeGridSelected = true;

            SmallAutomationPropertiesSelectedState = NotSelected;
            MediumAutomationPropertiesSelectedState = NotSelected;
            LargeAutomationPropertiesSelectedState = Selected;

            ClassroomGridSettings.GridSizeSlected = (int)AmountOfManikins.FortyTwo;
        }

        public bool IsSmallGridSelected
        {
            get => _isSmallGridSelected;
            set => SetProperty(ref _isSmallGridSelected, value);
        }
        public bool IsMediumGridSelected
        {
            get => _isMediumGridSelected;
            set => SetProperty(ref _isMediumGridSelected, value);
        }
        public bool IsLargeGridSelected
        {
            get => _isLargeGridSelected;
            set => SetProperty(ref _isLargeGridSelected, value);
        }

        public DelegateCommand FirstToggleCommand => new DelegateCommand(() =>
        {
            FirstToggleAction();

        });

        /// <summary>
        /// Marks the 1–42 range, stores it, then refreshes the images. UpdateImageSource reads
        /// ClassroomGridSettings.ManikinRangeSet, so the store must come before the refresh or the
        /// previous range's images and labels would show.
        /// </summary>
        private void FirstToggleAction()
        {
            FirstToogleAutomationPropertiesSelectedState = Selected;
            SecondToogleAutomationPropertiesSelectedState = NotSelected;

            IsFirstToggleSelected = true;
            IsSecondToggleSelected = false;
            ClassroomGridSettings.ManikinRangeSet = ManikinNumberRange.OneToFortyTwo;
            UpdateImageSource();
        }

        public DelegateCommand SecondToggleCommand => new DelegateCommand(() =>
        {
            SecondToggleAction();


        });

        /// <summary>
        /// Mirror of the first toggle for 43–84. After it, in landscape, the small label reads "43
        /// to 62 landscape grid".
        /// </summary>
        private void SecondToggleAction()
        {
            FirstToogleAutomationPropertiesSelectedState = NotSelected;
            SecondToogleAutomationPropertiesSelectedState = Selected;

            IsFirstToggleSelected = false;
            IsSecondToggleSelected = true;
            ClassroomGridSettings.ManikinRangeSet = ManikinNumberRange.FortyThreeToEightyFour;
            UpdateImageSource();
        }

        public bool IsFirstToggleSelected
        {
            get => _isFirstToggleSelected;
            set => SetProperty(ref _isFirstToggleSelected, value);
        }
        public bool IsSecondToggleSelected
        {
            get => _isSecondToggleSelected;
            set => SetProperty(ref _isSecondToggleSelected, value);
        }
    }
}
