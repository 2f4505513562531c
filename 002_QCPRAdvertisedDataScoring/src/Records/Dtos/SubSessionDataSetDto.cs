using System;
using System.Collections.Generic;
using QCPR.AdvertisedData.Scoring.Context;
using QCPR.AdvertisedData.Scoring.Feedback;

namespace QCPR.AdvertisedData.Scoring.Records.Dtos
{
    /// <summary>
    /// Transfer copy of a SubSessionDataSet.
    /// </summary>
    public class SubSessionDataSetDto : RecordBaseDto
    {
        public DateTimeOffset Start { get; set; }
        public DateTimeOffset Stop { get; set; }
        public int TestDurationSeconds { get; set; }
        public SessionType Type { get; set; }
        public int Learners { get; set; }
        public float HighestCprScore { get; set; }
        public float LowestCprScore { get; set; }
        public HintOfImprovement? Hint1 { get; set; }
        public HintOfImprovement? Hint2 { get; set; }
        /// <summary>
        /// Kept beside the inherited float CprScore; nothing here keeps them in step.
        /// </summary>
        public int RoundedQcprScore { get; set; }
        public bool AnyActivity { get; set; }
        public string GroupTag { get; set; }
        /// <summary>
        /// Both lists start null; no empty list is created.
        /// </summary>
        public List<IndividualResultDto> IndividualResults { get; set; }
        public List<SampleDto> Samples { get; set; }
    }
}
