/*
 * Integer score thresholds for session-end encouragement: perfect 100, excellent 86, wonderful 75.
 */
namespace QCPR.AdvertisedData.Scoring.Feedback
{
    public static class SessionEndEncourageMent
    {
        public const int PERFECT_TRESHOLD = 100;
        public const int EXCELLENT_TRESHOLD = 86;
        public const int WONDERFUL_TRESHOLD = 75;
    }
}
