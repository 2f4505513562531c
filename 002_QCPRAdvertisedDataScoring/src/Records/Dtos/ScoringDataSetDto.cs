using System;
using System.Collections.Generic;

namespace QCPR.AdvertisedData.Scoring.Records.Dtos
{
    /// <summary>
    /// Transfer copy of a whole session's results. Samples are set only when
    /// ScoringConfig.StoreLowLevelData is on.
    /// </summary>
    public class ScoringDataSetDto
    {
        public Guid SessionId { get; set; }
        public int Learners { get; set; }
        public SessionSummaryDto SessionSummary { get; set; }
        public List<IndividualSummaryDto> IndividualsSummaries { get; set; }
        public List<SubSessionDataSetDto> Trainings { get; set; }
        public List<SubSessionDataSetDto> Tests { get; set; }
        public List<SubSessionDataSetDto> Races { get; set; }
        public List<SubSessionDataSetDto> QualifyingSubSessions { get; set; }
        public List<SampleDto> Samples { get; set; }
    }
}
