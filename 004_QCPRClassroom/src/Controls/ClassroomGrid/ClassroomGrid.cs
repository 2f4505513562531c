/*
 * Lays out a star-sized grid of feedback cells, one per manikin number in the selected range, and
 * keeps them in place as session data arrives. HandleGridSetup reads the column count, row count,
 * manikin count and range from ClassroomGridResolver and ClassroomGridSettings, or uses fixed
 * design-time values. It rebuilds only when one of those values changed, and Setup lets callers
 * run it again. AddOrUpdateView and ResetCell find a cell by manikin number among Children.
 * AddView overlays extra views, which ClearAll later removes and ShowCellFeedback switches between
 * stars and hints. Every placement skips numbers that ClassroomGridResolver reports as outside the
 * visible band.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QCPR.AdvertisedData.Scoring.Context;
using QCPR.AdvertisedData.Scoring.Feedback;
using QCPRClassroom.Controls.ClassroomGrid.Cells;
using QCPRClassroom.Controls.Sessions.Debrief.InSessionTest;
using QCPRClassroom.Settings;
using Zalrevel.PCL.Common.Helpers;
using QCPRClassroom.Styles;
using QCPRClassroom.ViewModels.MainPage;
using Xamarin.Forms;

namespace QCPRClassroom.Controls.ClassroomGrid
{
    public class ClassroomGrid : Grid
    {
        /// <summary>
        /// Maps a manikin number to the EmptyClassroomGridCell placed for it through AddView.
        /// </summary>
        private readonly IDictionary<int, EmptyClassroomGridCell> _cellsEndSession;
        /// <summary>
        /// Views placed through AddView that are not EmptyClassroomGridCell; ClearAll and
        /// ShowCellFeedback work only on these.
        /// </summary>
        private readonly List<View> _contentViewEndSession;

        private int _columns;
        private int _rows;

        private int _numberOfManikins;
        private ManikinNumberRange _manikinRange;

        public ClassroomGrid()
        {
            _contentViewEndSession = new List<View>();
            _cellsEndSession = new Dictionary<int, EmptyClassroomGridCell>();

            // Starting from zero means the first HandleGridSetup call builds the grid whenever any
            // setting differs from these starting values.
            _numberOfManikins = 0;
            _columns = 0;
            _rows = 0;

            _manikinRange = ManikinNumberRange.OneToFortyTwo;
            // Phones get tighter spacing between cells than larger idioms.
            RowSpacing = Device.Idiom == TargetIdiom.Phone ? 2 : 6;
            ColumnSpacing = Device.Idiom == TargetIdiom.Phone ? 2 : 6;

            HandleGridSetup();
        }

        private void HandleGridSetup()
        {
            // BatchBegin/BatchCommit bracket the work so the grid lays out once after all
            // definitions and children have changed.
            BatchBegin();

            var columns = _columns;
            var numberOfManikins = _numberOfManikins;
            var rows = _rows;
            var manikinRange = _manikinRange;
            
            if (!DesignMode.IsDesignModeEnabled)
            {
                columns = ClassroomGridResolver.GetGridColumns();
                numberOfManikins = ClassroomGridSettings.AmountOfManikinsToShow;
                rows = ClassroomGridResolver.GetGridRows();
                manikinRange = ClassroomGridSettings.ManikinRangeSet;
            }
            else
            {
                // The design surface shows a fixed 4 by 5 grid of 20 manikins.
                numberOfManikins = 20; 
                columns = 4;
                rows = 5;
                manikinRange = ManikinNumberRange.OneToFortyTwo;
            }

            // When nothing has changed, repeated Setup calls keep the existing cells and their
            // data untouched.
            if (rows != _rows || columns != _columns || numberOfManikins != _numberOfManikins || manikinRange != _manikinRange)
            {
                _rows = rows;
                _columns = columns;
                _numberOfManikins = numberOfManikins;
                _manikinRange = manikinRange;

                // Clearing Children removes every view, including those placed by AddView, before
                // the new definitions are built.
                Children.Clear();
                RowDefinitions.Clear();
                ColumnDefinitions.Clear();
                Log.Debug($"Grid setup: {_rows} X {_columns}");

                for (var i = 0; i < _rows; i++)
                {
                    RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                }

                for (var i = 0; i < _columns; i++)
                {
                    ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                }

                // The loop starts at 43 for the upper range and at 1 otherwise, and it covers
                // _numberOfManikins numbers. For example, 30 manikins in the upper range give 43
                // through 72.
                for (var i = _manikinRange == ManikinNumberRange.FortyThreeToEightyFour ? 43 : 1; i <= _numberOfManikins + (_manikinRange == ManikinNumberRange.FortyThreeToEightyFour ? 43 : 1) - 1; i++)
                {
                    // Children were just cleared, so AddOrUpdateView takes its creation branch and
                    // builds a fresh FeedbackCell for each number.
                    AddOrUpdateView(new ClassroomFeedbackCell
                    {
                        Name = i.ToString()
                    }, SessionType.OutSession, false, DebugSettings.IsDebugMode, i);
                }
            }
     
            BatchCommit();
        }

        internal void Setup()
        {
            HandleGridSetup();
        }

        /// <summary>
        /// Pushes new data into an existing cell that is not empty, with the test and debug flags
        /// off. Numbers outside the visible band, missing cells and cells that are already empty
        /// are left alone. Exceptions are logged rather than rethrown.
        /// </summary>
        public void ResetCell(IFeedbackCellData feedbackCellData, SessionType sessionType, int manikinNumber)
        {
            try
            {
                if (!ClassroomGridResolver.ManikinVisibleInSelectedGridSize(manikinNumber))
                {
                    return;
                }
                // The lookup scans Children linearly and matches ManikinName against the manikin
                // number.
                var view = (FeedbackCell)Children.FirstOrDefault(a => ((FeedbackCell)a).ManikinName == manikinNumber);
                if (view != null && !view.IsEmpty)
                {
                    Log.Debug($"Manikin: {manikinNumber} REMOVING!!!");
                    view.UpdateCell(feedbackCellData, sessionType, false, false);
                }
            }
            catch (Exception exc)
            {
                Log.Error("Error RemoveCell", exc, "RemoveCellError01");
            }
        }
        
        /// <summary>
        /// Creates the cell for a manikin the first time its number is seen and updates it in place
        /// afterwards, so every data update can go through here.
        /// </summary>
        public void AddOrUpdateView(IFeedbackCellData feedbackCellData, SessionType sessionType, bool isTestActive, bool isDebugMode, int manikinNumber)
        {
            if (!ClassroomGridResolver.ManikinVisibleInSelectedGridSize(manikinNumber))
            {
                return;
            }

            var cell = (FeedbackCell)Children.FirstOrDefault(a => ((FeedbackCell)a).ManikinName == manikinNumber);
            if (cell == null)
            {
                // Upper-range numbers are shifted down by 42 so both ranges map to positions 1
                // through N. The range is read from settings here, not from _manikinRange.
                var modifier = ClassroomGridSettings.ManikinRangeSet.Equals(ManikinNumberRange.FortyThreeToEightyFour) ? manikinNumber - 42 : manikinNumber;

                // Placement is row-major, and _columns comes from the resolver (4 to 7). For
                // example, with 6 columns, manikin 50 in the upper range gives a modifier of 8, so
                // row (8-1)/6 = 1 and column (8-1)%6 = 1.
                var row = (modifier - 1) / _columns;
                var column = (modifier - 1) % _columns;

                cell = new FeedbackCell(feedbackCellData, sessionType, isTestActive, isDebugMode);
                Children.Add(cell, column, row);
                Log.Debug($"Adding view {cell.ManikinName} at {row} X {column}");
            }
            else
            {
                cell.UpdateCell(feedbackCellData, sessionType, isTestActive, isDebugMode);
                Log.Debug($"Updating view {cell.ManikinName}. SensorIsTurnedOff: {feedbackCellData.SensorIsTurnedOff}. SessionType: {sessionType}. IsTurned off: {feedbackCellData.SensorIsTurnedOff}");
            }
        }

        /// <summary>
        /// Removes only the views that AddView recorded as content; feedback cells and empty cells
        /// stay in the grid.
        /// </summary>
        public void ClearAll()
        {
            BatchBegin();
            foreach (var view in _contentViewEndSession)
            {
                Children.Remove(view);
            }
            BatchCommit();
        }

        /// <summary>
        /// Runs on the main thread and hides the first Children entries, in insertion order, from
        /// accessibility. That is 7 entries when the selected grid size is 42, 6 when it is 30, and
        /// 5 otherwise.
        /// </summary>
        public void DisableVoiceOver()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                var i = 5; 
                if (ClassroomGridSettings.GridSizeSlected == 42)
                {
                    i = 7;
                }
                if (ClassroomGridSettings.GridSizeSlected == 30)
                {
                    i = 6;
                }
                for(int x = 0; x < i; x++)
                {
                    AutomationProperties.SetIsInAccessibleTree(Children.ElementAt(x), false);
                }
            });
        }

        /// <summary>
        /// Mirrors DisableVoiceOver and returns the same leading children to the accessibility
        /// tree.
        /// </summary>
        public void EnableVoiceOver ()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                var i = 5; 
                if (ClassroomGridSettings.GridSizeSlected == 42)
                {
                    i = 7;
                }
                if (ClassroomGridSettings.GridSizeSlected == 30)
                {
                    i = 6;
                }
                for(int x = 0; x < i; x++)
                {
                    AutomationProperties.SetIsInAccessibleTree(Children.ElementAt(x), true);
                }
            });
        }

        /// <summary>
        /// Places any view at the manikin's cell position, on top of what is already there. Returns
        /// the empty cell registered for that number, or null if there is none or the number is
        /// outside the visible band.
        /// </summary>
        public EmptyClassroomGridCell AddView(View view, int manikinNumber)
        {
            if (!ClassroomGridResolver.ManikinVisibleInSelectedGridSize(manikinNumber))
            {
                return null;
            }

            var modifier = ClassroomGridSettings.ManikinRangeSet.Equals(ManikinNumberRange.FortyThreeToEightyFour) ? manikinNumber - 42 : manikinNumber;

            var row = (modifier - 1) / _columns;
            var column = (modifier - 1) % _columns;
            Log.Debug($"Adding view at {row} X {column}");

            Children.Add(view, column, row);
            if (view is EmptyClassroomGridCell)
            {
                // Dictionary.Add throws if an empty cell was already registered for this number.
                _cellsEndSession.Add(manikinNumber, (EmptyClassroomGridCell)view);
            }
            else
            {
                _contentViewEndSession.Add(view);
            }

            _cellsEndSession.TryGetValue(manikinNumber, out var emptyCell);
            return emptyCell;
        }

        /// <summary>
        /// Among the content views, only ScoreAndStarsGridCell instances respond: true shows score
        /// and stars, and false shows the hint.
        /// </summary>
        public void ShowCellFeedback(bool showStars)
        {
            foreach (var view in _contentViewEndSession)
            {
                if (view is ScoreAndStarsGridCell cell)
                {
                    if (showStars)
                    {
                        cell.ShowScoreAndStars();
                    }
                    else
                    {
                        cell.ShowHint();
                    }
                }
            }
        }
    }
}
