// Stand-in for QCPR.Race: the looks the host app may set before the race page is shown.
using Xamarin.Forms;

namespace QCPR.Race
{
    /// <summary>
    /// Colours, texts and shapes of the race screens, read when a race screen is created.
    /// </summary>
    public static class RaceStyles
    {
        /// <summary>The background of the race screens.</summary>
        public static Color BackgroundColor { get; set; } = Color.FromHex("#1B365D");

        /// <summary>The text of the start button.</summary>
        public static string StartRaceLabel { get; set; } = "Start race";

        /// <summary>The text shown when the race starts.</summary>
        public static string GoLabel { get; set; } = "Go!";

        /// <summary>The image of the home button.</summary>
        public static string HomeButtonImage { get; set; } = "homerace";

        /// <summary>How each player's name is written.</summary>
        public static FontAttributes RacePlayerIdFontAttribe { get; set; } = FontAttributes.None;

        /// <summary>The corner radius of the start button.</summary>
        public static int StartRaceRadius { get; set; } = 30;

        /// <summary>The corner radius of the stop button.</summary>
        public static int StopButtonRadius { get; set; } = 20;

        /// <summary>The corner radius of the race again button.</summary>
        public static int RaceAgainButtonCornerRadius { get; set; } = 24;
    }
}
