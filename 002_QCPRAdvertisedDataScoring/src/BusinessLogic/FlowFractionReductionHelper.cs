/*
 * Decides whether the flow-fraction reduction counts toward a score. DoIncludeFlowFraction ORs a
 * research-profile rule with a race rule. The research rule is in turn vetoed by
 * RemoveFlowFraction, which VirtualSensor also calls to zero that reduction on incoming samples.
 * For test summaries, the research rule also checks the performance data.
 */
using QCPR.AdvertisedData.Scoring.Context;
using QCPR.AdvertisedData.Scoring.DataCollection;

namespace QCPR.AdvertisedData.Scoring.BusinessLogic
{
    internal static class FlowFractionReductionHelper
    {
        public static bool DoIncludeFlowFraction(ScoringContext context, PerformanceData data)
        {
            return 
                DoIncludeFlowFractionForResearchSpecifically(context, data) ||
                DoIncludeFlowFractionInRaceScore(context);
        }

        public static bool DoIncludeFlowFractionInRaceScore(ScoringContext context)
        {
            // In race mode, flow fraction counts only once ReductionHelper reports that the race
            // grace period is over.
            return context.SessionMode == SessionMode.Race && !ReductionHelper.InRaceFlowFractionGracePeriod(context);
        }

        static bool DoIncludeFlowFractionForResearchSpecifically(ScoringContext context, PerformanceData data)
        {
            if (!ReductionHelper.IsResearchProfile(context)) return false;

            // Compression-only sessions qualify only in test, test summary or retrospective
            // scoring. Sessions where both compressions and ventilations matter also qualify in
            // live training.
            var doIncludeFlowFractionForResearch =
                (context.CompressionsAreRevelant &&
                 (ReductionHelper.InTestOrTestSummary(context) || ReductionHelper.IsRetrospective(context))) ||
                (context.BothCompressionsAndVentilationsAreRelevant &&
                 (ReductionHelper.IsLiveTraining(context) || ReductionHelper.InTestOrTestSummary(context) || ReductionHelper.IsRetrospective(context)));


            // A live research context still inside the flow-fraction grace period overrules the
            // inclusion above.
            var doOverruleFlowFractionInference = !RemoveFlowFraction(context);


            var doIgnoreFlowFractionAfterCprTestWithoutVentilations = IgnoreFlowFractionAfterCprTestWithoutVentilations(context, data);



            // All three conditions must hold. A research test summary that meets the first two
            // still returns false when its data holds no ventilations.
            return doIncludeFlowFractionForResearch && doOverruleFlowFractionInference && !doIgnoreFlowFractionAfterCprTestWithoutVentilations;
        }
        public static bool RemoveFlowFraction(ScoringContext context)
        {
            // The same condition VirtualSensor uses to set FlowFractionScoreReduction to 0 on each
            // complete sample.
            return ReductionHelper.IsResearchProfile(context) && context.IsLive && ReductionHelper.InFlowFractionGracePeriod(context);
        }

        /// <summary>
        /// for the CPR Test:
        /// if not enough ventilations makes in the last test in the test summary,
        /// then do not apply the flow-fraction to the score
        /// </summary>
        static bool IgnoreFlowFractionAfterCprTestWithoutVentilations(ScoringContext context, PerformanceData data)
        {
            return
                context.ScoringContextType == ScoringContextType.TestSummary &&
                context.BothCompressionsAndVentilationsAreRelevant &&
                data.Ventilations < 1;
        }
    }
}
