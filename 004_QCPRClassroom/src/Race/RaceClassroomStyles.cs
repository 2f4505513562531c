/*
 * Copies the classroom background colour, localized start and go labels, a home-button image path
 * and a bold player-id font into the static RaceStyles, and on phones sets smaller corner radii;
 * the heat page calls it just before opening the race page.
 */
using QCPR.Race;
using QCPRClassroom.Language;
using static QCPRClassroom.Styles.DebriefStyle;
using Xamarin.Forms;

namespace QCPRClassroom.Race
{
	public static class RaceClassroomStyles
	{

		public static void UpdateStyles()
		{
			RaceStyles.BackgroundColor = Colors.ClassroomBackground;
			RaceStyles.StartRaceLabel = Localization.Startrace;
			RaceStyles.GoLabel = Localization.Go;
			RaceStyles.HomeButtonImage = "Race/homerace";
			RaceStyles.RacePlayerIdFontAttribe = FontAttributes.Bold;
			// Phone styles
			if (Device.Idiom == TargetIdiom.Phone)
			{
				RaceStyles.StartRaceRadius = 20;
				RaceStyles.StopButtonRadius = 10;
				RaceStyles.RaceAgainButtonCornerRadius = 12;
			}
		}
	}
}
