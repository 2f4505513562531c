/*
 * Combines a compression score and a ventilation score into one CPR score, using weights chosen by
 * manikin type.
 */
using QCPR.AdvertisedData.Scoring.DataCollection;

namespace QCPR.AdvertisedData.Scoring.BusinessLogic
{
    internal static class CprScoreCalculator
    {
        public static float GetNaiveCprScoreForManikinType(ManikinType manikinType, float compressionScore, float ventilationScore)
        {
            switch (manikinType)
            {
                case ManikinType.LittleAnne:    return GetNaiveCprScoreLittleAnne(compressionScore, ventilationScore);
                case ManikinType.LittleBaby:    return GetNaiveCprScoreLittleBaby(compressionScore, ventilationScore);
                // Any manikin type other than the two listed falls back to the LittleBaby weights.
                default: return GetNaiveCprScoreLittleBaby(compressionScore, ventilationScore);
            }
        }

        private static float GetNaiveCprScoreLittleAnne(float compressionScore, float ventilationScore)
        {
            // The weights sum to 1, so the result stays on the input scale: compression 80 and
            // ventilation 60 give 0.75*80 + 0.25*60 = 75.
            const float compressionsWeight = .75f;
            const float ventilationWeight = .25f;
            return compressionsWeight * compressionScore + ventilationWeight * ventilationScore;
        }

        private static float GetNaiveCprScoreLittleBaby(float compressionScore, float ventilationScore)
        {
            // Ventilations weigh more here than for LittleAnne: the same inputs 80 and 60 give 52
            // + 21 = 73.
            const float compressionsWeight = .65f;
            const float ventilationWeight = .35f;
            return compressionsWeight * compressionScore + ventilationWeight * ventilationScore;
        }
    }
}
