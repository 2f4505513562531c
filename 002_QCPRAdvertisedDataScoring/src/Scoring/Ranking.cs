/*
 * Assigns competition-style ranks for CPR, compression and ventilation scores. Each rank is one
 * plus the number of individuals with a strictly higher score, so 90, 90, 80 rank 1, 1, 3. The
 * sequence is enumerated again for every individual and score, and the ranks are written onto the
 * passed objects.
 */
using System.Collections.Generic;
using System.Linq;
using QCPR.AdvertisedData.Scoring.Records;

namespace QCPR.AdvertisedData.Scoring.Scoring
{
    internal static class Ranking
    {
        public static void RankIndividuals(IEnumerable<IndividualResult> individualResults)
        {
            foreach (IndividualResult currentIndividual in individualResults)
            {
                currentIndividual.CprScoreRank = CalculateRank(i => i.CprScore);
                currentIndividual.CompressionScoreRank = CalculateRank(i => i.CompressionScore);
                currentIndividual.VentilationScoreRank = CalculateRank(i => i.VentilationScore);

                int CalculateRank(System.Func<IndividualResult, float> score)
                {
                    return individualResults.Count(i => score(i) > score(currentIndividual)) + 1;
                }
            }
        }
    }
}
