/*
 * Code-behind for a session summary page. The view model comes from the binding context. Each
 * appearance wires the bottom menu bar events and two swipe recognizers, and each disappearance
 * removes them. Swipes and bullet changes both work through SelectedBulletIndex: 0 shows cell
 * feedback on the classroom grid and 1 hides it. On the first appearance that has a session
 * result, the page keeps that result, adds one score-and-stars cell per individual result, and may
 * play a congratulation animation once.
 */
using System.Threading.Tasks;
using QCPR.AdvertisedData.Scoring.Records.Dtos;
using QCPRClassroom.Accessability;
using QCPRClassroom.Controls.ClassroomGrid;
using QCPRClassroom.Controls.Sessions.Debrief.InSessionTest;
using QCPRClassroom.Controls.Sessions.Debrief.ViewComponents;
using QCPRClassroom.ViewModels;
using Xamarin.Forms;

namespace QCPRClassroom.Views.SessionSummary
{
    public partial class EndSessionPage : PageBase, IAccessibilityPage
    {
        /// <summary>
        /// Guards the one-time setup in OnAppearing. It is cleared only after a session result has
        /// been processed, so an earlier appearance without a result still allows setup later.
        /// </summary>
        private bool _firstAppearing = true;
        private bool _showCongratulation;

        /// <summary>
        /// Captured on first appearance and passed to the view model when group mode is chosen; it
        /// is still null if that happens before setup.
        /// </summary>
        private SubSessionDataSetDto _testResult;

        private EndSessionViewModel _endSessionViewModel;
        /// <summary>
        /// Holds only the last cell created in the loop, since each cell is handed to the grid.
        /// </summary>
        private ScoreAndStarsGridCell _scoreAndStarsGridCell;
        private SwipeGestureRecognizer _leftSwipeGesture;
        private SwipeGestureRecognizer _rightSwipeGesture;

        public EndSessionPage() : base(false)
        {
            InitializeComponent();
            // Phones lock to portrait and other devices to landscape.
            Orientation = Device.Idiom == TargetIdiom.Phone
                ? Enums.PageOrientation.PortraitUp
                : Enums.PageOrientation.LandscapeLeft;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // Direct cast, so a binding context of another type throws InvalidCastException. A
            // null context leaves the field null, which OnAppearing checks.
            _endSessionViewModel = (EndSessionViewModel)BindingContext;
        }

        private void AddLeftSwipeGesture()
        {
            _leftSwipeGesture = new SwipeGestureRecognizer {Direction = SwipeDirection.Left};
            _leftSwipeGesture.Swiped += OnSwipedLeft;
            Content.GestureRecognizers.Add(_leftSwipeGesture);
        }

        private void AddRightSwipeGesture()
        {
            _rightSwipeGesture = new SwipeGestureRecognizer {Direction = SwipeDirection.Right};
            _rightSwipeGesture.Swiped += OnSwipedRight;
            Content.GestureRecognizers.Add(_rightSwipeGesture);
        }

        private async void OnSwipedRight(object sender, SwipedEventArgs eventArgs)
        {
            // A right swipe selects bullet 0 and a left swipe selects bullet 1.
            _endSessionViewModel.SelectedBulletIndex = 0;
        }

        private async void OnSwipedLeft(object sender, SwipedEventArgs eventArgs)
        {
            _endSessionViewModel.SelectedBulletIndex = 1;
        }

        private void InitializeBottomMenuBar()
        {
            bottomMenuBar.ActiveModeChanged += GroupIndividualToggle_ActiveModeChanged;
            bottomMenuBar.BulletPointChanged += BulletSelector_BulletPointChanged;
            bottomMenuBar.ContinueButtonText = TestResultHelper.GetHideButtonText();
        }

        private void BulletSelector_BulletPointChanged(object sender, System.EventArgs e)
        {
            var viewIsVisible = ((View) sender).IsVisible;
            // Bullet changes raised while the bar is hidden are ignored.
            if (!viewIsVisible) return;

            // Index 1 hides per-cell feedback; any other index, including 0, shows it.
            if (_endSessionViewModel.SelectedBulletIndex == 1)
            {
                ClassroomGrid.ShowCellFeedback(false);
            }
            else
            {
                ClassroomGrid.ShowCellFeedback(true);
            }
        }

        private async void
            GroupIndividualToggle_ActiveModeChanged(object sender,
                Controls.Buttons.GroupIndividualToggleButtons.Mode newMode)
        {
            // Only a switch to group mode does work here; switching to individual does nothing.
            if (newMode != Controls.Buttons.GroupIndividualToggleButtons.Mode.Group)
                return;

            if (BindingContext is EndSessionViewModel viewModel)
                await viewModel.GroupIndividualToggle_ActiveModeChangedAsync(_testResult);
        }

        protected override void OnAppearing()
        {
            AdjustNotchView();

            base.OnAppearing();

            // These are added on every appearance because OnDisappearing removes them each time,
            // which keeps one handler per event.
            InitializeBottomMenuBar();
            AddLeftSwipeGesture();
            AddRightSwipeGesture();

            // Setup runs at most once per page, and only when a view model with a session result
            // is present.
            if (_endSessionViewModel == null || _endSessionViewModel.SessionResult == null || !_firstAppearing)
                return;

            _testResult = _endSessionViewModel.SessionResult;

            // The page Height at this point sizes every cell.
            AddScoreAndStarsCells(Height);

            _showCongratulation =
                TestResultScoreHelper.ShouldDisplayCongratulationScreen(_testResult.IndividualResults);
            ShowCongratulations();

            _firstAppearing = false;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Resets the bar to individual mode, so the next appearance starts there.
            bottomMenuBar.SetActiveMode(Controls.Buttons.GroupIndividualToggleButtons.Mode.Individual);
            CleanUp();
        }

        private void AdjustNotchView()
        {
            if (Device.Idiom == TargetIdiom.Phone)
                GridContainer.Margin = NotchSafeArea();
        }

        public void CleanUp()
        {
            Content.GestureRecognizers.Remove(_leftSwipeGesture);
            Content.GestureRecognizers.Remove(_rightSwipeGesture);
            if (bottomMenuBar == null) return;
            bottomMenuBar.ActiveModeChanged -= GroupIndividualToggle_ActiveModeChanged;
            bottomMenuBar.BulletPointChanged -= BulletSelector_BulletPointChanged;
        }

        private void AddScoreAndStarsCells(double height)
        {
            foreach (var individualResult in _testResult.IndividualResults)
            {
                _scoreAndStarsGridCell = new ScoreAndStarsGridCell(individualResult,
                    CalculateCellHeight(height),
                    _testResult.Type);
                _scoreAndStarsGridCell.ShowScoreAndStars();
                // ManikinName is parsed as the grid position, so a non-numeric name throws
                // FormatException.
                ClassroomGrid.AddView(_scoreAndStarsGridCell, int.Parse(individualResult.ManikinName));
            }
        }

        private double CalculateCellHeight(double height)
        {
            var numberOfRows = ClassroomGridResolver.GetGridRows();
            // 78% of the height is shared across the rows, minus padding on both sides. For
            // example, height 800, 4 rows and padding 5 give 800 × 0.78 / 4 − 10 = 146.
            return (height * .78 / numberOfRows) - EmptyClassroomGridCell.CellPadding * 2;
        }

        private async Task RunCongratulationAnimation()
        {
            await congratulationsOverlay.Animate();
        }

        private void ShowCongratulations()
        {
            if (!_showCongratulation)
                return;

            // Not awaited, so the animation runs while appearance continues. The flag is cleared
            // so the animation plays only once.
            RunCongratulationAnimation();
            _showCongratulation = false;
        }

        public bool HandleAccessibilityScroll(SwipeDirection direction)
        {
            if (direction == SwipeDirection.Left)
            {
                // Accessibility scrolls reuse the swipe handlers, which ignore their arguments.
                // The method returns true for every direction, including directions that do
                // nothing.
                OnSwipedLeft(null, null);
            }
            else if (direction == SwipeDirection.Right)
            {
                OnSwipedRight(null, null);
            }

            return true;
        }
    }
}
