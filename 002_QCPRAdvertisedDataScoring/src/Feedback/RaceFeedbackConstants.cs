/*
 * Race score thresholds for the compliment levels. Awesome, at 99.995, equals
 * ScoringConstants.PERFECT_SCORE_THRESHOLD, so a score computed as 99.999 still reaches it.
 */
namespace QCPR.AdvertisedData.Scoring.Feedback
{
    public static class RaceFeedbackConstants
    {
        public const float RACE_RESULT_COMPLIMENT_LEVEL_Awesome_THRESHOLD = 99.995f;
        public const float RACE_RESULT_COMPLIMENT_LEVEL_Excellent_THRESHOLD = 97f;
        public const float RACE_RESULT_COMPLIMENT_LEVEL_Nice_THRESHOLD = 95f;
        public const float RACE_RESULT_COMPLIMENT_LEVEL_Wonderful_THRESHOLD = 90f;
    }
}
