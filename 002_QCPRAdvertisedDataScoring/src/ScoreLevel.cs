/*
 * Score classes; Perfect is 0, so an unset ScoreLevel reads as Perfect.
 */
namespace QCPR.AdvertisedData.Scoring
{
    public enum ScoreLevel
    {
        Perfect = 0,
        Good = 1,
        BelowThreshold = 2
    }
}
