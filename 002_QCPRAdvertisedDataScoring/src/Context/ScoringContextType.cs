/*
 * Live and summary contexts for training, test and race, plus SessionSummary, with values fixed at
 * 0 to 6.
 */
namespace QCPR.AdvertisedData.Scoring.Context
{
    public enum ScoringContextType
    {
        LiveTraining = 0,
        TrainingSummary = 1,
        LiveTest = 2,
        TestSummary = 3,
        LiveRace = 4,
        RaceSummary = 5,
        SessionSummary = 6
    }
}
