using QCPR.AdvertisedData.Scoring.Feedback;

namespace QCPR.AdvertisedData.Scoring.Records.Dtos
{
    /// <summary>
    /// Transfer copy of an IndividualSummary.
    /// </summary>
    public class IndividualSummaryDto : IndividualResultDto
    {
        /// <summary>
        /// An int here, whereas SessionSummaryDto holds its unweighted average as a float.
        /// </summary>
        public int UnweightedAverageQcprScoreOverAllQualifyingSessions { get; set; }
        public HintOfImprovement StrongestHintOverAllQualifyingSessions { get; set; }
    }
}
