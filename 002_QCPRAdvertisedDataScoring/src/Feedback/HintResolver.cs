using System.Collections.Generic;
using System.Linq;
using QCPR.AdvertisedData.Scoring.BusinessLogic;
using QCPR.AdvertisedData.Scoring.Records;

namespace QCPR.AdvertisedData.Scoring.Feedback
{
    /// <summary>
    /// Orders the hints of the reductions that count in an interpretation's context by the points
    /// they take off, largest first; equal reductions keep the order of Reductions.AllReduction.
    /// </summary>
    internal static class HintResolver
    {
        /// <summary>
        /// The flaws, each hint paired with its reduction; reductions of zero or not reported are left out.
        /// </summary>
        public static List<KeyValuePair<HintOfImprovement, float>> GetHintsOfImprovementDesc(PerformanceDataInterpretation interpretation)
        {
            return RankHints(interpretation, flawsOnly: true);
        }

        /// <summary>
        /// At most maxHints hints. With flawsOnly false, hints whose reduction is zero follow the flaws.
        /// </summary>
        public static List<HintOfImprovement> GetRelevantHintsOfImprovementDesc(PerformanceDataInterpretation interpretation, int maxHints, bool flawsOnly)
        {
            return RankHints(interpretation, flawsOnly).Take(maxHints).Select(h => h.Key).ToList();
        }

        private static List<KeyValuePair<HintOfImprovement, float>> RankHints(PerformanceDataInterpretation interpretation, bool flawsOnly)
        {
            var data = interpretation.GetFacts();
            return interpretation.RelevantReductions
                .Select(r => new KeyValuePair<HintOfImprovement, float>(
                    MatchHintsAndReductions.GetHintForReduction(r),
                    MatchHintsAndReductions.GetReductorForReduction(r)(data) ?? 0))
                .Where(h => !flawsOnly || h.Value > 0)
                .OrderByDescending(h => h.Value)
                .ToList();
        }
    }
}
