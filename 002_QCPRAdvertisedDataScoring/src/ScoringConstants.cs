/*
 * Shared scoring numbers: score bounds and thresholds, the compression and ventilation weights in
 * the CPR score for each manikin, per-sample count limits and rollover points, and the grace
 * periods in seconds that ReductionHelper checks.
 */
namespace QCPR.AdvertisedData.Scoring
{
    public static class ScoringConstants 
    {
        public const int DEFAULT_SCORE = 0;
        public const int MAXIMUM_SCORE = 100;
        // Due if calculating with decimals, sometimes the max value gets calculated as
        // 99.99999, but we need this value to be 100 to see a perfect session or sample
        public const float MARGIN = 0.005f;
        /// <summary>
        /// 100 minus 0.005 gives 99.995; a score at or above it counts as perfect despite float
        /// rounding.
        /// </summary>
        public const float PERFECT_SCORE_THRESHOLD = MAXIMUM_SCORE - MARGIN;
        public const float DEFAULT_SCORE_THRESHOLD = 99.5f;
    
        /* Little Anne */
        public const float COMPRESSION_SCORE_CONTRIBUTION_IN_CPR_SCORE = 3f / 4f;
        /// <summary>
        /// The two Little Anne weights, 0.75 and 0.25, add up to 1.
        /// </summary>
        public const float VENTILATION_SCORE_CONTRIBUTION_IN_CPR_SCORE = 1f / 4f;
        /// <summary>
        /// The cast of 0.75 times 100 gives 75, and the ventilation constant below gives 25.
        /// </summary>
        public const int COMPRESSION_VS_VENTILATION_CONTRIBUTION_PERCENTAGE_IN_CPR_SCORE = 
            (int) (COMPRESSION_SCORE_CONTRIBUTION_IN_CPR_SCORE * 100);
        public const int VENTILATION_VS_COMPRESSION_CONTRIBUTION_PERCENTAGE_IN_CPR_SCORE =
            (int) (VENTILATION_SCORE_CONTRIBUTION_IN_CPR_SCORE * 100);
        
        /* Little Baby */
        public const float COMPRESSION_SCORE_CONTRIBUTION_IN_CPR_SCORE_LITTLE_BABY = 26f / 40f;
        /// <summary>
        /// The Little Baby weights 26/40 = 0.65 and 14/40 = 0.35 also add up to 1.
        /// </summary>
        public const float VENTILATION_SCORE_CONTRIBUTION_IN_CPR_SCORE_LITTLE_BABY = 14f / 40f;

        public const int COMPRESSIONS_VS_VENTILATIONS_FOCUS_FACTOR = 100;
        public const int MAX_NUMBER_OF_COMPRESSIONS_PER_SAMPLE_USED_IN_SCORING = 8;
        public const int MAX_NUMBER_OF_VENTILATIONS_PER_SAMPLE_USED_IN_SCORING = 2;
        public const int NUMBER_OF_COMPRESSIONS_ROLLOVER_THRESHOLD = 5;
        /// <summary>
        /// Two ventilations per sample minus one gives 1.
        /// </summary>
        public const int NUMBER_OF_VENTILATIONS_ROLLOVER_THRESHOLD = MAX_NUMBER_OF_VENTILATIONS_PER_SAMPLE_USED_IN_SCORING - 1;
        public const int VENTILATIONS_VS_COMPRESSIONS_FOCUS_FACTOR = 5;

        /// <summary>
        /// Flow fraction counts from 10 s after a race start and from 15 s otherwise; per-set
        /// reductions count from 25 s.
        /// </summary>
        public const int INCLUDE_FLOW_FRACTION_SECONDS_AFTER_RACE_START = 10;
        public const int INCLUDE_FLOW_FRACTION_AFTER_SECONDS_NOT_RACE = 15;
        public const int INCLUDE_PER_SET_REDUCTIONS_AFTER_SECONDS = 25;
    }
}
