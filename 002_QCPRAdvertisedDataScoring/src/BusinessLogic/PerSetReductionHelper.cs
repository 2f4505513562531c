/*
 * Decides whether the per-set compression and ventilation reductions count. They count only under
 * the Research profile, outside Training mode, when both compressions and ventilations are
 * relevant, and not during the live grace period at the start of a session.
 */
using QCPR.AdvertisedData.Scoring.Context;

namespace QCPR.AdvertisedData.Scoring.BusinessLogic
{
    internal static class PerSetReductionHelper
    {
        public static bool DoIncludePerSetReductions(ScoringContext context)
        {
            return ReductionHelper.IsResearchProfile(context) && IncludePerSetReductions(context) &&
                   !IgnorePerSetReductions(context);
        }

        private static bool IncludePerSetReductions(ScoringContext context)
        {
            return context.BothCompressionsAndVentilationsAreRelevant &&
                   context.SessionMode != SessionMode.Training;
        }

        public static bool IgnorePerSetReductions(ScoringContext context)
        {
            return ReductionHelper.IsResearchProfile(context) && context.IsLive &&
                   ReductionHelper.InPerSetGracePeriod(context);
        }
    }
}
