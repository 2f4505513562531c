/*
 * Star thresholds: three stars at 99.995, which matches the perfect-score margin, two at 85 and
 * one at 75.
 */
namespace QCPR.AdvertisedData.Scoring.Feedback
{
    public static class StarFeedbackConstants
    {
        public const double THREE_STAR_THRESHOLD = 99.995f;
        public const double TWO_STAR_THRESHOLD = 85;
        public const double ONE_STAR_THRESHOLD = 75;
    }
}
