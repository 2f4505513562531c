/*
 * One learner's result: manikin and sensor identity, group tag, and ranks by compression,
 * ventilation and CPR score.
 */
namespace QCPR.AdvertisedData.Scoring.Records.Interfaces
{
    internal interface IIndividualResult
    {
        string ManikinName { get; set; }
        string SensorId { get; set; }
        int CompressionScoreRank { get; set; }
        int VentilationScoreRank { get; set; }
        int CprScoreRank { get; set; }
        string GroupTag { get; set; }
    }
}
