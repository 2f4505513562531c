using System;
using System.Collections.Generic;
using QCPR.AdvertisedData.Scoring.Records.Interfaces;

namespace QCPR.AdvertisedData.Scoring.Records
{
    /// <summary>
    /// Everything a session produced, as DataManager.FinishAndGetOveralSummary assembles it. The
    /// session summary exists from the start so its times can be set before it is scored.
    /// </summary>
    internal class CompleteScoringDataSet : IScoringDataSet
    {
        public CompleteScoringDataSet(Guid sessionId)
        {
            SessionId = sessionId;
        }

        public Guid SessionId { get; }
        public int Learners => IndividualsSummaries.Count;
        public SessionSummary SessionSummary { get; } = new SessionSummary();
        public List<IndividualSummary> IndividualsSummaries { get; set; } = new List<IndividualSummary>();
        public List<SubSessionDataSet> Trainings { get; set; }
        public List<SubSessionDataSet> Tests { get; set; }
        public List<SubSessionDataSet> Races { get; set; }
        public List<SubSessionDataSet> QualifyingSubSessions { get; set; }
        public List<Sample> Samples { get; set; }
        public ScoringConfig Config { get; set; }
    }
}
