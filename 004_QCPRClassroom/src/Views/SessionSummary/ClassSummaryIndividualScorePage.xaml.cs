/*
 * Builds a classroom grid of per-manikin score-and-star cells for an in-session test summary, and
 * switches every cell between star and non-star feedback from swipes, accessibility scrolls or the
 * bottom bar's bullet selector. The page subscribes to its view model whenever the binding context
 * changes, and any property change rebuilds the grid. OnAppearing wires the bottom bar and adds
 * swipe recognizers; OnDisappearing undoes both through Cleanup, so the two calls must stay
 * paired. Choosing group mode or dismissing hands off to view model commands.
 */
using System;
using QCPR.AdvertisedData.Scoring.Context;
using QCPR.AdvertisedData.Scoring.Records.Dtos;
using QCPRClassroom.Accessability;
using QCPRClassroom.Controls.Buttons;
using QCPRClassroom.Controls.ClassroomGrid;
using QCPRClassroom.Controls.Sessions.Debrief.ViewComponents;
using QCPRClassroom.Enums;
using QCPRClassroom.ViewModels;
using QCPRClassroom.Controls.Sessions.Debrief.InSessionTest;
using QCPRClassroom.Styles;
using Xamarin.Forms;

namespace QCPRClassroom.Views.SessionSummary
{
    public partial class ClassSummaryIndividualScorePage : PageBase, IAccessibilityPage
    {
        /// <summary>
        /// Starts with an empty handler, so raising it needs no null check.
        /// </summary>
        public event EventHandler DismissPage = (a, b) => { };

        ClassSummaryIndividualScoreViewModel _classSummaryIndividualScoreViewModel;
        SwipeGestureRecognizer _leftSwipeGesture;
        SwipeGestureRecognizer _rightSwipeGesture;

        public ClassSummaryIndividualScorePage()
        {
            InitializeComponent();
            // Phones are held in landscape; every other idiom allows any orientation.
            Orientation = (Device.Idiom == TargetIdiom.Phone) ? PageOrientation.Landscape : PageOrientation.All;
        }

        /// <summary>
        /// Cells are built on the first appearance only; later appearances keep the existing cells.
        /// </summary>
        private bool _firstAppearing = true;

        /// <summary>
        /// The old view model is unsubscribed first, so a replaced context no longer rebuilds this
        /// page. The cast throws if the binding context is some other type.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            if (_classSummaryIndividualScoreViewModel != null)
                _classSummaryIndividualScoreViewModel.PropertyChanged -= _classSummaryIndividualScoreViewModel_PropertyChanged;

            base.OnBindingContextChanged();

            _classSummaryIndividualScoreViewModel = (ClassSummaryIndividualScoreViewModel)BindingContext;

            if (_classSummaryIndividualScoreViewModel != null)
                _classSummaryIndividualScoreViewModel.PropertyChanged += _classSummaryIndividualScoreViewModel_PropertyChanged;
        }

        /// <summary>
        /// Reacts to any property, whatever its name, by clearing and rebuilding every cell.
        /// </summary>
        private void _classSummaryIndividualScoreViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            classroomGrid.ClearAll();
            AddScoreAndStarsCells(Height);
        }

        private void AddScoreAndStarsCells(double height)
        {
            // A null Summaries list leaves the grid empty.
            if (_classSummaryIndividualScoreViewModel.Summaries != null)
                foreach (var manikinData in _classSummaryIndividualScoreViewModel.Summaries)
                {
                    var scoreAndStarsCell = new ScoreAndStarsGridCell(manikinData, CalculateCellHeight(height), SessionType.InSessionTest);
                    scoreAndStarsCell.ShowScoreAndStars();
                    // ManikinName must parse as an integer, or int.Parse throws a FormatException.
                    // The parsed number is passed to the grid as the cell's position.
                    classroomGrid.AddView(scoreAndStarsCell, int.Parse(manikinData.ManikinName));
                }
        }

        /// <summary>
        /// Takes 78% of the main page height (1024 in design mode), divides it by the grid row
        /// count and subtracts padding on both sides. For example, an 800 high page with 4 rows
        /// gives 800 × 0.78 = 624, then 624 / 4 = 156, minus twice CellPadding.
        /// </summary>
        private double CalculateCellHeight(double height)
        {
            var gridSize = ClassroomGridResolver.GetGridRows();
            var bottomControlBarHeight = (DesignMode.IsDesignModeEnabled ? 1024 : Application.Current.MainPage.Height) * 0.78;

            return bottomControlBarHeight / gridSize - EmptyClassroomGridCell.CellPadding * 2;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // These subscriptions run on every appearance. Cleanup in OnDisappearing removes them,
            // otherwise handlers would stack up and fire more than once.
            InitializeBottomMenuBar();
            AddLeftSwipeGesture();
            AddRightSwipeGesture();

            if (_classSummaryIndividualScoreViewModel != null && _firstAppearing)
            {
                AddScoreAndStarsCells(Height);
                _firstAppearing = false;
            }

            // Every appearance resets the view to the first bullet and individual mode.
            bottomMenuBar.SelectedBulletIndex = 0;
            bottomMenuBar.SetActiveMode(GroupIndividualToggleButtons.Mode.Individual);
        }

        private void AddLeftSwipeGesture()
        {
            _leftSwipeGesture = new SwipeGestureRecognizer { Direction = SwipeDirection.Left };
            _leftSwipeGesture.Swiped += OnSwipedLeft;
            Content.GestureRecognizers.Add(_leftSwipeGesture);
        }

        private void AddRightSwipeGesture()
        {
            _rightSwipeGesture = new SwipeGestureRecognizer { Direction = SwipeDirection.Right };
            _rightSwipeGesture.Swiped += OnSwipedRight;
            Content.GestureRecognizers.Add(_rightSwipeGesture);
        }

        private void OnSwipedRight(object sender, SwipedEventArgs e)
        {
            bottomMenuBar.SelectedBulletIndex = 0;
            classroomGrid.ShowCellFeedback(showStars: true);
        }

        private void OnSwipedLeft(object sender, SwipedEventArgs e)
        {
            bottomMenuBar.SelectedBulletIndex = 1;
            classroomGrid.ShowCellFeedback(showStars: false);
        }

        private void InitializeBottomMenuBar()
        {
            bottomMenuBar.ActiveModeChanged += GroupIndividualToggle_ActiveModeChanged;
            bottomMenuBar.Dismissed += DismissButton_Clicked;
            bottomMenuBar.BulletPointChanged += BulletSelector_BulletPointChanged;
        }

        protected override void OnDisappearing()
        {
            bottomMenuBar.SelectedBulletIndex = 0;
            Cleanup();
            base.OnDisappearing();
        }

        private void BulletSelector_BulletPointChanged(object sender, EventArgs e)
        {
            // Index 1 selects non-star feedback, and any other index shows stars.
            if (bottomMenuBar.SelectedBulletIndex == 1)
            {
                classroomGrid.ShowCellFeedback(showStars: false);
                return;
            }
            classroomGrid.ShowCellFeedback(showStars: true);
        }

        private void GroupIndividualToggle_ActiveModeChanged(object sender, GroupIndividualToggleButtons.Mode newMode)
        {
            // Only Group mode navigates away, because Individual mode is what this page already
            // shows.
            if (newMode == GroupIndividualToggleButtons.Mode.Group)
            {
                if (BindingContext is ClassSummaryIndividualScoreViewModel)
                {
                    (BindingContext as ClassSummaryIndividualScoreViewModel).GoToSessionSummaryAsync.Execute();
                }
            }
        }

        void Cleanup()
        {
            // Only the left gesture is checked, since OnAppearing always creates both gestures
            // together.
            if (_leftSwipeGesture != null)
            {
                _rightSwipeGesture.Swiped -= OnSwipedRight;
                Content.GestureRecognizers.Remove(_rightSwipeGesture);
                _leftSwipeGesture.Swiped -= OnSwipedLeft;
                Content.GestureRecognizers.Remove(_leftSwipeGesture);
            }

            // Removes the same three handlers that InitializeBottomMenuBar added.
            if (bottomMenuBar != null)
            {
                bottomMenuBar.ActiveModeChanged -= GroupIndividualToggle_ActiveModeChanged;
                bottomMenuBar.Dismissed -= DismissButton_Clicked;
                bottomMenuBar.BulletPointChanged -= BulletSelector_BulletPointChanged;
            }
        }

        void DismissButton_Clicked(object sender, EventArgs e)
        {
            // Dismissing runs the view model's GotToNewClassAsync command.
            if (BindingContext is ClassSummaryIndividualScoreViewModel)
            {
                (BindingContext as ClassSummaryIndividualScoreViewModel).GotToNewClassAsync.Execute();
            }
        }

        /// <summary>
        /// Left and Right go through the swipe handlers with null arguments, so accessibility
        /// scrolling behaves the same as swiping.
        /// </summary>
        public bool HandleAccessibilityScroll(SwipeDirection direction)
        {
            if (direction == SwipeDirection.Left)
                OnSwipedLeft(null, null);
            else if (direction == SwipeDirection.Right)
                OnSwipedRight(null, null);

            // Returns true even for Up or Down, which change nothing.
            return true;
        }
    }
}
