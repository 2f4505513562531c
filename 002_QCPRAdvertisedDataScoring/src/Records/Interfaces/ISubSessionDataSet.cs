/*
 * One sub-session: settable start, stop and test length, its SessionType and learner count, the
 * highest and lowest CPR scores, up to two optional hints, a rounded QCPR score, an activity flag
 * and a group tag.
 */
using System;
using QCPR.AdvertisedData.Scoring.Context;
using QCPR.AdvertisedData.Scoring.Feedback;

namespace QCPR.AdvertisedData.Scoring.Records.Interfaces
{
    internal interface ISubSessionDataSet
    {
        DateTimeOffset Start { get; set; }
        DateTimeOffset Stop { get; set; }
        int TestDurationSeconds { get; set; }
        SessionType Type { get; }
        int Learners { get; }
        float HighestCprScore { get; }
        float LowestCprScore { get; }
        HintOfImprovement? Hint1 { get; set; }
        HintOfImprovement? Hint2 { get; set; }
        int RoundedQcprScore { get; set; }
        bool AnyActivity { get; }
        string GroupTag { get; set; }
    }
}
