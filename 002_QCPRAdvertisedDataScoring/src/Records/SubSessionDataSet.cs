using System;
using System.Collections.Generic;
using System.Linq;
using QCPR.AdvertisedData.Scoring.Context;
using QCPR.AdvertisedData.Scoring.Feedback;
using QCPR.AdvertisedData.Scoring.Records.Interfaces;

namespace QCPR.AdvertisedData.Scoring.Records
{
    /// <summary>
    /// A finished training, test or race: the ranked results of its learners, scored as a group
    /// through Interpretation (the average learner).
    /// </summary>
    public class SubSessionDataSet : RecordBase, ISubSessionDataSet
    {
        public DateTimeOffset Start { get; set; }
        public DateTimeOffset Stop { get; set; }
        public int TestDurationSeconds { get; set; }
        public List<IndividualResult> IndividualResults { get; set; } = new List<IndividualResult>();
        public int RoundedQcprScore { get; set; }
        public HintOfImprovement? Hint1 { get; set; }
        public HintOfImprovement? Hint2 { get; set; }
        public string GroupTag { get; set; }

        /// <summary>
        /// Research samples, set only when ScoringConfig.StoreLowLevelData is on.
        /// </summary>
        public List<Sample> Samples { get; set; } = new List<Sample>();

        public SessionType Type => Interpretation.ScoringContext.SessionType;
        public int Learners => IndividualResults.Count;
        public float HighestCprScore => IndividualResults.Select(r => r.CprScore).DefaultIfEmpty().Max();
        public float LowestCprScore => IndividualResults.Select(r => r.CprScore).DefaultIfEmpty().Min();
        public bool AnyActivity => Interpretation.AnyActivity;

        public bool HasAnyActivity() => AnyActivity;
    }
}
