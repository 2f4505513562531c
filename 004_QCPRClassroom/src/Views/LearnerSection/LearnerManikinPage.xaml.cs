/*
 * Shows one learner's manikin feedback and, on phones, switches the header grid between a stacked
 * three-row layout and a single-row three-column layout when the orientation changes. The view
 * model is taken from the binding context, and its CellsUpdated event is subscribed only while the
 * page is visible. Each update is run on the main thread. There, a cell that has a hint is sent to
 * the feedback view as a live update, and a cell without one is sent as a reset. Exceptions thrown
 * by the feedback view are logged and not rethrown.
 */
using System;
using Zalrevel.PCL.Common.Helpers;
using QCPR.AdvertisedData.Scoring.Feedback;
using QCPRClassroom.Controls;
using QCPRClassroom.Controls.ClassroomGrid.Cells;
using QCPRClassroom.ViewModels.LearnerSection;
using QCPRClassroom.ViewModels.MainPage;
using Xamarin.Forms;

namespace QCPRClassroom.Views.LearnerSection
{
    public partial class LearnerManikinPage : PageBase
    {
        /// <summary>
        /// Set only in OnBindingContextChanged. OnAppearing and OnDisappearing use it without a
        /// null check, so the binding context must be set before the page appears.
        /// </summary>
        private LearnerManikinPageViewModel _learnerManikinPageViewModel;

        public LearnerManikinPage() : base(false)
        {
            InitializeComponent();
        }

        public override void OnLayoutOnOrientationChange(ItemsLayoutOrientation orientation)
        {
            base.OnLayoutOnOrientationChange(orientation);
            // Only phones reflow the header. On other idioms neither the grid nor FeedbackView
            // hears about the change.
            if (Device.Idiom == TargetIdiom.Phone)
            {
                FeedbackView.OnLayoutOnOrientationChange(orientation);

                if (orientation == ItemsLayoutOrientation.Vertical)
                {
                    // The row count marks the current layout: one row means the horizontal layout
                    // is in place. Repeated vertical notifications therefore leave the grid alone.
                    if (HeaderGrid.RowDefinitions.Count == 1)
                    {
                        // Stacked layout: one full-width column and star rows of 60:40:40. Out of
                        // a height of 160, and ignoring row spacing, that gives rows of about
                        // 68.6, 45.7 and 45.7.
                        HeaderGrid.HeightRequest = 160;
                        HeaderGrid.RowDefinitions.Clear();
                        HeaderGrid.ColumnDefinitions.Clear();

                        HeaderGrid.ColumnDefinitions.Add(new ColumnDefinition
                        {
                            Width = new GridLength(1, GridUnitType.Star)
                        });

                        HeaderGrid.RowDefinitions.Add(new RowDefinition
                        {
                            Height = new GridLength(60, GridUnitType.Star)
                        });
                        HeaderGrid.RowDefinitions.Add(new RowDefinition
                        {
                            Height = new GridLength(40, GridUnitType.Star)
                        }); 
                        HeaderGrid.RowDefinitions.Add(new RowDefinition
                        {
                            Height = new GridLength(40, GridUnitType.Star)
                        });

                        // Quit and SelectManikin share row 0, Wait and Session share row 1, and
                        // SessionType sits alone in row 2.
                        HeaderGrid.Children.Add(QuitButton, 0, 0);
                        HeaderGrid.Children.Add(SelectManikinButton, 0, 0);
                        HeaderGrid.Children.Add(WaitLabel, 0, 1);
                        HeaderGrid.Children.Add(SessionLabel, 0, 1);
                        HeaderGrid.Children.Add(SessionTypeLabel, 0, 2);

                        // The top margins push both buttons down inside the taller first row.
                        QuitButton.Margin = new Thickness(15, 33.0, 0, 0);
                        SelectManikinButton.Margin = new Thickness(0, 38.0, 16.0, 0);
                        WaitLabel.VerticalOptions = LayoutOptions.End;
                    }
                }
                else
                {
                    // Any row count other than one, including the stacked layout's three, triggers
                    // a single rebuild into the horizontal layout.
                    if (HeaderGrid.RowDefinitions.Count != 1)
                    {
                        // Single row 58 high, with three equal star columns that each take a third
                        // of the width.
                        HeaderGrid.HeightRequest = 58;
                        HeaderGrid.RowDefinitions.Clear();
                        HeaderGrid.ColumnDefinitions.Clear();

                        HeaderGrid.RowDefinitions.Add(new RowDefinition
                        {
                            Height = new GridLength(1, GridUnitType.Star)
                        });

                        HeaderGrid.ColumnDefinitions.Add(new ColumnDefinition
                        {
                            Width = new GridLength(3, GridUnitType.Star)
                        });
                        HeaderGrid.ColumnDefinitions.Add(new ColumnDefinition
                        {
                            Width = new GridLength(3, GridUnitType.Star)
                        });
                        HeaderGrid.ColumnDefinitions.Add(new ColumnDefinition
                        {
                            Width = new GridLength(3, GridUnitType.Star)
                        }); 


                        // Quit goes on the left, Wait and Session share the middle column, and
                        // SessionType and SelectManikin share the right column.
                        HeaderGrid.Children.Add(QuitButton, 0, 0);
                        HeaderGrid.Children.Add(WaitLabel, 1, 0);
                        HeaderGrid.Children.Add(SessionLabel, 1, 0);
                        HeaderGrid.Children.Add(SessionTypeLabel, 2, 0);
                        HeaderGrid.Children.Add(SelectManikinButton, 2, 0);

                        // HorizontalOptions is set only here, so it stays Center after the page
                        // turns back to vertical.
                        WaitLabel.VerticalOptions = LayoutOptions.Center;
                        WaitLabel.HorizontalOptions = LayoutOptions.Center;
                        QuitButton.Margin = new Thickness(15, 0.0, 0, 0);
                        SelectManikinButton.Margin = new Thickness(0, 0.0, 15, 0);
                    }
                }
            }
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // A direct cast, so any other context type throws. A null context gives a null view
            // model, and the name passed on is then null.
            _learnerManikinPageViewModel = (LearnerManikinPageViewModel)BindingContext;
            
            FeedbackView.SetName(_learnerManikinPageViewModel?.LearnerName);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Removing the handler before adding it keeps a single subscription when the page
            // appears several times.
            _learnerManikinPageViewModel.CellsUpdated -= LearnerManikinPageViewModel_CellsUpdated;
            _learnerManikinPageViewModel.CellsUpdated += LearnerManikinPageViewModel_CellsUpdated;
            
        }

        protected override void OnDisappearing()
        {
            // Detaching here stops cell updates from reaching a page that is no longer shown.
            _learnerManikinPageViewModel.CellsUpdated -= LearnerManikinPageViewModel_CellsUpdated;
            base.OnDisappearing();
        }
        
        private void LearnerManikinPageViewModel_CellsUpdated(object sender, EventArgs e)
        {
            // View changes are queued on the main thread, so the handler works whatever thread
            // raises the event.
            Device.BeginInvokeOnMainThread(() =>
            {
                // Checked inside the queued action, because the field can be replaced before the
                // action runs.
                if (_learnerManikinPageViewModel != null)
                    foreach (var feedbackCell in _learnerManikinPageViewModel.FeedbackCells)
                    {
                        if (feedbackCell.HintOfImprovement.HasValue)
                        {
                            // Overwritten for each cell that has a hint, so after the loop it
                            // holds the value from the last such cell.
                            _learnerManikinPageViewModel.SensorIsTurnedOff = feedbackCell.SensorIsTurnedOff;
                            var isDebugMode = QCPRClassroom.Settings.DebugSettings.IsDebugMode;
                            // The cell name must be an integer string. int.Parse throws before
                            // AddOrUpdateView and its try block are reached.
                            AddOrUpdateView(feedbackCell, _learnerManikinPageViewModel.SessionType,
                                _learnerManikinPageViewModel.IsSessionRunning, isDebugMode,
                                int.Parse(feedbackCell.Name));
                        }
                        else
                        {
                            ResetCell(feedbackCell, _learnerManikinPageViewModel.SessionType, feedbackCell.Name);
                        }
                    }
            });
        }
        
        /// <summary>
        /// Sends the cell with the session-running and debug flags both false. Exceptions are
        /// logged, so the caller's loop goes on to the next cell.
        /// </summary>
        public void ResetCell(IFeedbackCellData feedbackCellData, QCPR.AdvertisedData.Scoring.Context.SessionType sessionType, string manikinNumber)
        {
            try
            {
                FeedbackView?.UpdateCell(feedbackCellData, sessionType, false, false);
            }
            catch (Exception e)
            {
                Log.Error("Error RemoveCell", e, "RemoveCellError01");
            }
        }

        /// <summary>
        /// Sets IsGoodState on the view model before updating the view. Exceptions are logged and
        /// swallowed.
        /// </summary>
        public void AddOrUpdateView(IFeedbackCellData feedbackCellData, QCPR.AdvertisedData.Scoring.Context.SessionType sessionType, bool isSessionRunning, bool isDebugMode, int manikinNumber)
        {
            try
            {
                // The view is read once into a local, so the null check and the call use the same
                // reference.
                var feedbackView = FeedbackView;
                if (feedbackView != null)
                {
                    // Only a perfect-performance hint (the scoring library's Good) counts as good;
                    // every other hint turns on the orange border trigger while a session runs with
                    // the sensor on.
                    _learnerManikinPageViewModel.IsGoodState = feedbackCellData.HintOfImprovement ==
                                                               HintOfImprovement.PerformanceIsCardiopulmonarilyPerfect
                                                               || feedbackCellData.HintOfImprovement == HintOfImprovement.Good;
                    feedbackView.UpdateCell(feedbackCellData, sessionType, isSessionRunning, isDebugMode);
               }
            }
            catch (Exception e)
            {
                // Swallowing the exception lets CellsUpdated continue with the remaining cells.
                Log.Error("Error UpdateCell", e, "UpdateCellError01");
            }
        }

    }
}
