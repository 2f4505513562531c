/*
 * Builds a grid of numbered EmptyClassroomGridCell placeholders, one per manikin in the selected
 * range, and lets callers overlay other views on a manikin's position. The constructor sizes the
 * grid once from ClassroomGridResolver and settings, or as 4 by 5 with 20 manikins in design mode.
 * The fields are read-only, so the dimensions stay fixed for the instance. AddView records
 * placeholders by number and overlays in a list; RemoveCell and ResetGrid take overlays off and
 * return placeholder labels to their unselected look.
 */
using System;
using System.Collections.Generic;
using QCPRClassroom.Settings;
using Zalrevel.PCL.Common.Helpers;
using Xamarin.Forms;

namespace QCPRClassroom.Controls.ClassroomGrid.Race
{
    public class ClassroomGrid : Grid
    {
        private readonly int _columns;
        private readonly IDictionary<int, EmptyClassroomGridCell> _cells;
        private readonly List<View> _contentViews;
        private readonly int _numberOfManikins;

        public ClassroomGrid()
        {
            _contentViews = new List<View>();
            // These values are the design-mode fallback; outside design mode they are replaced
            // from the resolver and settings.
            _numberOfManikins = 20;
            _columns = 4;
            var rows = 5;

            RowSpacing = Device.Idiom == TargetIdiom.Phone ? 2 : 6;
            ColumnSpacing = Device.Idiom == TargetIdiom.Phone ? 2 : 6;

            if (!DesignMode.IsDesignModeEnabled)
            {
                _columns = ClassroomGridResolver.GetGridColumns();
                _numberOfManikins = ClassroomGridSettings.AmountOfManikinsToShow;
                rows = ClassroomGridResolver.GetGridRows();
            }

            Log.Debug($"Grid setup: {rows} X {_columns}");

            for (var i = 0; i < rows; i++)
            {
                RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            }

            for (var i = 0; i < _columns; i++)
            {
                ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            }

            // _cells must exist before the loop, because AddView registers each placeholder in it.
            _cells = new Dictionary<int, EmptyClassroomGridCell>();
            // Uses the same band as the resolver: 1 through N, or 43 through 42+N for the upper
            // range.
            for (var i = ClassroomGridSettings.ManikinRangeSet.Equals(ManikinNumberRange.FortyThreeToEightyFour) ? 43 : 1; i <= _numberOfManikins + (ClassroomGridSettings.ManikinRangeSet.Equals(ManikinNumberRange.FortyThreeToEightyFour) ? 43 : 1) - 1; i++)
            {
                var cell = new EmptyClassroomGridCell(i);
                AddView(cell, i);
            }
        }

        /// <summary>
        /// Removes every overlay and empties the list, then unselects each placeholder's label; the
        /// placeholders themselves stay in the grid.
        /// </summary>
        internal void ResetGrid()
        {
            foreach (var view in _contentViews)
            {
                Children.Remove(view);
            }
            _contentViews.Clear();

            foreach (var cell in _cells.Values)
            {
                cell.NumberLabelSelected(false);
            }
        }

        /// <summary>
        /// Removes one overlay and unselects that manikin's placeholder label. Numbers outside the
        /// visible band are ignored, and errors are logged rather than rethrown.
        /// </summary>
        public void RemoveCell(View view, int manikinNumber)
        {
            try
            {
                if (!ClassroomGridResolver.ManikinVisibleInSelectedGridSize(manikinNumber))
                {
                    return;
                }
                Children.Remove(view);
                _contentViews.Remove(view);
                _cells.TryGetValue(manikinNumber, out var emptyCell);
                emptyCell?.NumberLabelSelected(false);
            }
            catch (Exception exc)
            {
                Log.Error("Error RemoveCell", exc, "RemoveCellError01");
            }
        }

        /// <summary>
        /// Uses the same placement as the main grid: upper-range numbers are shifted down by 42,
        /// then row = (m-1)/columns and column = (m-1)%columns. Returns the placeholder registered
        /// for the number, or null if there is none or the number is out of range.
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
                // Dictionary.Add throws if a placeholder for this number was already added.
                _cells.Add(manikinNumber, (EmptyClassroomGridCell)view);
            }
            else
            {
                _contentViews.Add(view);
            }

            _cells.TryGetValue(manikinNumber, out var emptyCell);
            return emptyCell;
        }
    }
}
