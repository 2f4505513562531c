/*
 * Turns the individual results of one test into a SubSessionDataSet. It combines their facts into
 * a weighted average and interprets that under the given context to get the rounded QCPR score and
 * up to two hints. It also ranks the individuals in place and records the start, stop and
 * duration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using QCPR.AdvertisedData.Scoring.Context;
using QCPR.AdvertisedData.Scoring.CustomMath;
using QCPR.AdvertisedData.Scoring.DataCollection;
using QCPR.AdvertisedData.Scoring.Feedback;
using QCPR.AdvertisedData.Scoring.Records;
using QCPR.AdvertisedData.Scoring.Scoring;

namespace QCPR.AdvertisedData.Scoring
{
    internal static class SubSessionResultGenerator
    {
        public static SubSessionDataSet GetResult(ScoringContext context, DateTimeOffset start, DateTimeOffset stop, List<IndividualResult> statisticsPerManikin)
        {
            PerformanceData weightedAverageOfIndividualScores = Aggregation.MakeWeightedAverage(statisticsPerManikin.Select(ispm => ispm.Interpretation.GetFacts()));

            var interpretation = new PerformanceDataInterpretation(weightedAverageOfIndividualScores, context);

            // Only the first two returned hints are used: the first fills Hint1 and the second
            // Hint2, and either stays null when fewer are returned.
            List<HintOfImprovement> descriptions = HintResolver.GetRelevantHintsOfImprovementDesc(interpretation, 2, true);
            HintOfImprovement? hint1 = null, hint2 = null;
            if (descriptions.Any())
            {
                hint1 = descriptions[0];
                if (descriptions.Count > 1)
                {
                    hint2 = descriptions[1];
                }
            }

            // Ranking writes onto the same IndividualResult objects that are stored in
            // IndividualResults below.
            Ranking.RankIndividuals(statisticsPerManikin);

            var subSessionresult = new SubSessionDataSet
            {
                Start = start,
                Stop = stop,
                IndividualResults = statisticsPerManikin,
                TestDurationSeconds = (int)stop.Subtract(start).TotalSeconds,
                RoundedQcprScore = Rounding.RoundToInt(interpretation.QcprScore),
                Hint1 = hint1,
                Hint2 = hint2,
                Interpretation = new PerformanceDataInterpretation(weightedAverageOfIndividualScores, context)
            };

            return subSessionresult;
        }
    }
}
