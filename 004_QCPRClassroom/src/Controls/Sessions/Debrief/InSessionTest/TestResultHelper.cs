/*
 * Picks the hide-button label from a settings flag: Continue normally, the Heartsaver label when
 * the session originates from the course delivery platform.
 */
using QCPRClassroom.Language;
using QCPRClassroom.Settings;

namespace QCPRClassroom.Controls.Sessions.Debrief.InSessionTest
{
	public class TestResultHelper
	{
		public static string GetHideButtonText()
		{
			if (!Settings.Settings.OriginatesFromCourseDeliveryPlatform)
			{
				return Localization.Continue;
			}

			return Localization.GoToHeartsaver;
		}
    }
}
