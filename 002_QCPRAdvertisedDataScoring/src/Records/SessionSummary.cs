using System;
using QCPR.AdvertisedData.Scoring.Feedback;
using QCPR.AdvertisedData.Scoring.Records.Interfaces;

namespace QCPR.AdvertisedData.Scoring.Records
{
    /// <summary>
    /// The whole class over the session: the average learner and the average sub-session score.
    /// </summary>
    public class SessionSummary : RecordBase, ISessionSummary
    {
        public DateTimeOffset SessionStart { get; set; }
        public DateTimeOffset SessionEnd { get; set; }
        public float UnweightedAverageQcprTestScore { get; set; }
        public HintOfImprovement StrongestHintOverAllTests { get; set; }
    }
}
