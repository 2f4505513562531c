using System;
using QCPR.AdvertisedData.Scoring.Feedback;

namespace QCPR.AdvertisedData.Scoring.Records.Dtos
{
    /// <summary>
    /// Transfer copy of a SessionSummary.
    /// </summary>
    public class SessionSummaryDto : RecordBaseDto
    {
        public DateTimeOffset SessionStart { get; set; }
        public DateTimeOffset SessionEnd { get; set; }
        /// <summary>
        /// A float here, whereas IndividualSummaryDto holds its unweighted average as an int.
        /// </summary>
        public float UnweightedAverageQcprTestScore { get; set; }
        public HintOfImprovement StrongestHintOverAllTests { get; set; }
    }
}
