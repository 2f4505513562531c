using QCPR.AdvertisedData.Scoring.Feedback;
using QCPR.AdvertisedData.Scoring.Records.Interfaces;

namespace QCPR.AdvertisedData.Scoring.Records
{
    /// <summary>
    /// One learner over all qualifying sub-sessions of the session.
    /// </summary>
    public class IndividualSummary : IndividualResult, IIndividualSummary
    {
        public int UnweightedAverageQcprScoreOverAllQualifyingSessions { get; set; }
        public HintOfImprovement StrongestHintOverAllQualifyingSessions { get; set; }
    }
}
