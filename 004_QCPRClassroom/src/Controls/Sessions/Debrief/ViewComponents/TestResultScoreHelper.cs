/*
 * Turns trainee QCPR scores into debrief visuals: a pass check for the green border, a star count,
 * and whether the group earns the congratulation screen. The group earns that screen only when
 * every result passes.
 */
using System.Collections.Generic;
using System.Linq;
using QCPRClassroom.Settings;
using QCPR.Common;
using QCPR.AdvertisedData.Scoring.Records.Dtos;
using Settings = QCPRClassroom.Settings.Settings;

namespace QCPRClassroom.Controls.Sessions.Debrief.ViewComponents
{
    public static class TestResultScoreHelper
    {
        public static bool ShouldHaveGreenBorder(IndividualResultDto calculatedStatisticsIndividual)
		 {
			 var assignedQcprScoreBasedOnTestResults = calculatedStatisticsIndividual.CprScore;
			 // Summary results are judged by their unweighted average over qualifying sessions
			 // instead of the single CprScore.
			 if (calculatedStatisticsIndividual is IndividualSummaryDto individualSummaryDto)
			 {
				 assignedQcprScoreBasedOnTestResults =
				 individualSummaryDto.UnweightedAverageQcprScoreOverAllQualifyingSessions;
			 }
			 
		   // The pass mark depends on the app type: 84 for CcStudent, 75 otherwise. A score of 80
		   // passes only under the latter.
		   var percentageBasedOnTheTest =
			   Settings.Settings.OriginatesFromCourseDeliveryPlatformAppType == AppType.CcStudent ? 84 : 75;
		   return assignedQcprScoreBasedOnTestResults >= percentageBasedOnTheTest;
		 }

        /// <summary>
        /// Bands are 99.5 and up for 3 stars, 85 up to 99.5 for 2, 75 up to 85 for 1, and 0 below
        /// 75. A score of 99.4 gives 2 stars.
        /// </summary>
        public static int NumberOfStars(float assignedQcprScoreBasedOnTestResults)
        {
            if (assignedQcprScoreBasedOnTestResults >= 99.5)
            {
                return 3;
            }

            if (assignedQcprScoreBasedOnTestResults >= 85)
            {
                return 2;
            }
			
            return assignedQcprScoreBasedOnTestResults >= 75
				? 1
				: 0;
        }

        public static bool ShouldDisplayCongratulationScreen(List<IndividualResultDto> calculatedStatisticsIndividual)
        {
            if (calculatedStatisticsIndividual == null) return false;

            // Every result is checked by the pass measure, so every trainee must pass for the screen to
            // show; null or empty lists show nothing.
            var isToShow = calculatedStatisticsIndividual.Any() && calculatedStatisticsIndividual.All(ShouldHaveGreenBorder);
            return isToShow;
        }
    }
}
