/*
 * Small predicates over a ScoringContext that the reduction rules combine: profile and mode
 * checks, plus live grace periods. The grace periods are measured from SessionStart against the
 * current UTC clock, so their answers change as time passes.
 */
using System;
using QCPR.AdvertisedData.Scoring.Context;

namespace QCPR.AdvertisedData.Scoring.BusinessLogic
{
    internal static class ReductionHelper
    {
        public static bool IsResearchProfile(ScoringContext context)
        {
            return context.Profile == ScoringAndFeedbackProfile.Research;
        }

        public static bool InTestOrTestSummary(ScoringContext context)
        {
            return context.SessionMode == SessionMode.Test;
        }

        public static bool IsRetrospective(ScoringContext context)
        {
            return context.SessionMode == SessionMode.RetroSpective;
        }

        public static bool IsLiveTraining(ScoringContext context)
        {
            return context.ScoringContextType == ScoringContextType.LiveTraining;
        }

        public static bool InPerSetGracePeriod(ScoringContext context)
        {
            // In grace while live and the elapsed whole seconds do not exceed 25. At 25.9 s the
            // truncated value 25 is not above 25, so it is still in grace; at 26.0 s the grace
            // ends. A context that is not live is never in grace.
            return context.IsLive && !(SecondsSinceSessionStart(context) > ScoringConstants.INCLUDE_PER_SET_REDUCTIONS_AFTER_SECONDS);
        }

        public static bool InFlowFractionGracePeriod(ScoringContext context)
        {
            return context.IsLive && !(SecondsSinceSessionStart(context) > ScoringConstants.INCLUDE_FLOW_FRACTION_AFTER_SECONDS_NOT_RACE);
        }

        public static bool InRaceFlowFractionGracePeriod(ScoringContext context)
        {
            return context.IsLive && !(SecondsSinceSessionStart(context) > ScoringConstants.INCLUDE_FLOW_FRACTION_SECONDS_AFTER_RACE_START);
        }

        /// <summary>
        /// Truncates toward zero. A SessionStart in the future gives a negative count, which stays
        /// inside every grace period.
        /// </summary>
        private static int SecondsSinceSessionStart(ScoringContext context)
        {
            return (int) DateTimeOffset.UtcNow.Subtract(context.SessionStart).TotalSeconds;            
        }
    }
}
