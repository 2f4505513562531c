/*
 * A session's span from start to end, with the unweighted average QCPR test score and the
 * strongest hint across tests.
 */
using System;
using QCPR.AdvertisedData.Scoring.Feedback;

namespace QCPR.AdvertisedData.Scoring.Records.Interfaces
{
    internal interface ISessionSummary
    {
        DateTimeOffset SessionStart { get; set; }
        DateTimeOffset SessionEnd { get; set; }
        float UnweightedAverageQcprTestScore { get; set; }
        HintOfImprovement StrongestHintOverAllTests { get; set; }
    }
}
