namespace QCPR.AdvertisedData.Scoring.Records.Dtos
{
    /// <summary>
    /// Transfer copy of an IndividualResult; rank 1 is the best.
    /// </summary>
    public class IndividualResultDto : RecordBaseDto
    {
        public string ManikinName { get; set; }
        public string SensorId { get; set; }
        public int CompressionScoreRank { get; set; }
        public int VentilationScoreRank { get; set; }
        public int CprScoreRank { get; set; }
        public string GroupTag { get; set; }
    }
}
