/*
 * Derives grid dimensions and the visible manikin numbers from ClassroomGridSettings: the column
 * count from the manikin count and orientation, the row count from those, and the visible band
 * from the selected range.
 */
using System;
using QCPRClassroom.Controls.ClassroomLayout;
using QCPRClassroom.Settings;
using Xamarin.Forms;

namespace QCPRClassroom.Controls.ClassroomGrid
{
    public static class ClassroomGridResolver
    {
        /// <summary>
        /// 20 manikins use 4 columns in vertical orientation and 5 otherwise, 30 use 5 or 6, and
        /// any other count uses 6 or 7. Design mode always returns 5.
        /// </summary>
        public static int GetGridColumns()
        {
            if (DesignMode.IsDesignModeEnabled)
            {
                return 5;
            }

            var orientation = (GridOrientation)ClassroomGridSettings.GridOrientationSlected;
            switch (ClassroomGridSettings.AmountOfManikinsToShow)
            {
                case 20:
                    if (orientation == GridOrientation.Vertical)
                    {
                        return 4;
                    }
                    return 5;
                case 30:
                    if (orientation == GridOrientation.Vertical)
                    {
                        return 5;
                    }
                    return 6;
                default:
                    if (orientation == GridOrientation.Vertical)
                    {
                        return 6;
                    }
                    return 7;
            }
        }

        public static int GetGridRows()
        {
            // Rounds up so a partial last row still gets a row; for example, 30 manikins over 7
            // columns gives ceil(4.29) = 5.
            return (int)Math.Ceiling(ClassroomGridSettings.AmountOfManikinsToShow / (float)GetGridColumns());
        }

        internal static bool ManikinVisibleInSelectedGridSize(int deviceNumber)
        {
            // The band is 1 to N, or 43 to 42+N for the upper range; for example, 20 manikins in
            // the upper range accept 43 through 62.
            var lowerBandCheck = ClassroomGridSettings.ManikinRangeSet == ManikinNumberRange.OneToFortyTwo ? 1 : 43;
            var upperBandCheck = lowerBandCheck + ClassroomGridSettings.AmountOfManikinsToShow - 1;
            return deviceNumber >= lowerBandCheck && deviceNumber <= upperBandCheck;
        }
    }
}
