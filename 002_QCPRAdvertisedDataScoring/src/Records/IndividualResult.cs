using QCPR.AdvertisedData.Scoring.Records.Interfaces;

namespace QCPR.AdvertisedData.Scoring.Records
{
    /// <summary>
    /// One learner's result in a sub-session, with ranks among the learners of that sub-session.
    /// </summary>
    public class IndividualResult : RecordBase, IIndividualResult
    {
        public string ManikinName { get; set; }
        public string SensorId { get; set; }
        public int CompressionScoreRank { get; set; }
        public int VentilationScoreRank { get; set; }
        public int CprScoreRank { get; set; }
        public string GroupTag { get; set; }
    }
}
