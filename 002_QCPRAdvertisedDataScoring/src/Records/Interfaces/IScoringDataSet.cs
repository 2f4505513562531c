/*
 * Identifies a scoring data set by its session id and learner count.
 */
using QCPR.AdvertisedData.Scoring.DataCollection;
using System;

namespace QCPR.AdvertisedData.Scoring.Records.Interfaces
{
    internal interface IScoringDataSet
    {
        Guid SessionId { get; }
        int Learners { get; }
    }
}
