/*
 * Holds classroom grid display options and maps manikin counts to the three grid sizes of
 * AmountOfManikins. Most options are saved in the settings plugin under each property's own name.
 * Enum members stand in for counts through GetHashCode, so the stored grid size, the default grid
 * size and the number of cells shown are all compared against those values. NumberOfManikins lives
 * only in memory and resets to 0 on each launch.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Plugin.Settings.Abstractions;

namespace QCPRClassroom.Settings
{
    public static class ClassroomGridSettings
    { 
        /// <summary>
        /// Keys come from nameof, so renaming a property changes its key and loses any value saved
        /// under the old name.
        /// </summary>
        private static ISettings AppSettings => Plugin.Settings.CrossSettings.Current;        

        /// <summary>
        /// Picks the smallest grid whose count covers NumberOfManikins. Any number above Thirty's
        /// count falls through to FortyTwo.
        /// </summary>
        public static AmountOfManikins GetDefaultGridSize()
        {
            if (NumberOfManikins <= AmountOfManikins.Twenty.GetHashCode())
            {
                return AmountOfManikins.Twenty;
            }
            else if (NumberOfManikins <= AmountOfManikins.Thirty.GetHashCode())
            {
                return AmountOfManikins.Thirty;
            }
            else 
            {
                return AmountOfManikins.FortyTwo;
            }
        }

        public static int AmountOfManikinsToShow
        {
            get
            {
                // Only the stored values 20 and 30 select the smaller grids. The default
                // (FortyTwo's count) and any other stored number, such as 25, give FortyTwo's
                // count.
                switch(GridSizeSlected)
                {
                    case 20:
                        return AmountOfManikins.Twenty.GetHashCode();
                    case 30:
                        return AmountOfManikins.Thirty.GetHashCode();
                    default:
                        return AmountOfManikins.FortyTwo.GetHashCode();
                }
            }
        }

        public static ManikinNumberRange ManikinRangeSet
        {
            // The value is stored as an int. When nothing is saved, 0 is cast to the enum.
            get => (ManikinNumberRange)AppSettings.GetValueOrDefault(nameof(ManikinRangeSet), defaultValue: 0);
            set => AppSettings.AddOrUpdateValue(nameof(ManikinRangeSet), (int)value);
        }

        public static ManikinGridConfig ManikinGridConfigToShow
        {
            get => (ManikinGridConfig)AppSettings.GetValueOrDefault(nameof(ManikinGridConfigToShow), defaultValue: 0);
            set => AppSettings.AddOrUpdateValue(nameof(ManikinGridConfigToShow), (int)value);
        }

        public static int NumberOfManikins { get; set; }
        public static bool ShowManikinNames
        {
            get => AppSettings.GetValueOrDefault(nameof(ShowManikinNames), true);
            set => AppSettings.AddOrUpdateValue(nameof(ShowManikinNames), value);
        }

        public static bool TeamsModeActivated
        {
            get => false;
            set => AppSettings.AddOrUpdateValue(nameof(TeamsModeActivated), value);
        }
        public static int GridOrientationSlected
        {
            get => (AppSettings.GetValueOrDefault(nameof(GridOrientationSlected), 0));
            set => AppSettings.AddOrUpdateValue(nameof(GridOrientationSlected), value);
        }

        public static int GridSizeSlected
        {
            get => AppSettings.GetValueOrDefault(nameof(GridSizeSlected), defaultValue:AmountOfManikins.FortyTwo.GetHashCode());
            set => AppSettings.AddOrUpdateValue(nameof(GridSizeSlected), value);
        }
    }
}
