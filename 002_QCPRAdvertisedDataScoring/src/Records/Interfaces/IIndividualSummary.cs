/*
 * A learner's unweighted average QCPR score and strongest hint across all sessions that qualify.
 */
using QCPR.AdvertisedData.Scoring.Feedback;

namespace QCPR.AdvertisedData.Scoring.Records.Interfaces
{
    internal interface IIndividualSummary
    {
        int UnweightedAverageQcprScoreOverAllQualifyingSessions { get; set; }
        HintOfImprovement StrongestHintOverAllQualifyingSessions { get; set; }
    }
}
