/*
 * Scoring profiles; ReductionManager includes every reduction under Neutral, and only Research
 * enables per-set reductions.
 */
namespace QCPR.AdvertisedData.Scoring.Context
{
    public enum ScoringAndFeedbackProfile
    {
        Neutral, Research, CommunityResponders, CourseDelivery
    }
}
