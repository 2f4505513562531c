/*
 * Builds session-level statistics from qualifying subsessions. GetIndividualSessionSummaries
 * groups every individual result across subsessions by manikin name plus group tag. For each group
 * it aggregates the performance data under a context adjusted to the last manikin type seen,
 * averages the per-subsession QCPR scores and picks the strongest hint. It then drops individuals
 * with no activity and ranks the rest. SetSessionSummary aggregates all individual results into
 * one session interpretation, divides the counts by the number of learners, and fills in the
 * strongest hint and the average test score.
 */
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
    internal static class StatisticsGenerator
    {
        /// <summary>Returns the result of the individual summary of each of the manikins used during the session, with ranks assigned.</summary>
        public static List<IndividualSummary> GetIndividualSessionSummaries(List<SubSessionDataSet> qualifyingSubsessionsOriginal, ScoringContext retrospectiveContext)
        {
            var result = new List<IndividualSummary>();

            // SelectMany and GroupBy keep subsession order within each group, which the Last()
            // calls below rely on to take the most recent values.
            var individualsById = new List<SubSessionDataSet>(qualifyingSubsessionsOriginal)
                .SelectMany(t => t.IndividualResults)
                .GroupBy(i => i.ManikinName + i.GroupTag);

            foreach (var summaryById in individualsById)
            {
                // neither the availability of trainingdata, nor the device used is assumed to be fixed through the session, so we'll take it from the last subsession
                ManikinType lastKnownManikinBeingUsed = summaryById.Last().Interpretation.ScoringContext.ManikinType;
                // The retrospective context is changed only in device type, so each individual is
                // interpreted for the manikin of their last subsession.
                ScoringContext individualContext = ScoringContextFactory.ChangeDeviceType(retrospectiveContext, lastKnownManikinBeingUsed);
                IndividualSummary individualRetrospectiveResultsPerManikinId = MakeIndividualStatisticsForWholeSession(summaryById, individualContext);

                // Individuals whose aggregate shows no activity get no summary and take no part in
                // the ranking.
                if (individualRetrospectiveResultsPerManikinId.Interpretation.AnyActivity)
                {
                    var lastKnownIndividualResults = summaryById.Last();

                    // The summary built above carries only the score, hint and interpretation, so
                    // the identity fields are taken from the last subsession's result.
                    individualRetrospectiveResultsPerManikinId.SensorId = lastKnownIndividualResults.SensorId;
                    individualRetrospectiveResultsPerManikinId.ManikinName = lastKnownIndividualResults.ManikinName;
                    individualRetrospectiveResultsPerManikinId.GroupTag = lastKnownIndividualResults.GroupTag;
                    result.Add(individualRetrospectiveResultsPerManikinId);
                }
            }

            // Ranking runs after the filtering, so ranks count only active individuals.
            Ranking.RankIndividuals(result);

            return result;
        }

        static IndividualSummary MakeIndividualStatisticsForWholeSession(IEnumerable<IndividualResult> subSessionResults, ScoringContext retrospectiveContext)
        {
            // calculate aggregated performance data for whole session
            PerformanceData weightedAggregate = Aggregation.AggregatePerformanceData(subSessionResults.Select(ss => ss.Interpretation.GetRelevantData()).ToList());
            weightedAggregate.AggregationLevel = AggregationLevel.Individual;

            IndividualSummary summary = AssignIndividualScoreAndHint(subSessionResults);
            // The interpretation comes from the whole-session aggregate, while the average score
            // and the hint in the summary come from the per-subsession interpretations.
            summary.Interpretation = new PerformanceDataInterpretation(weightedAggregate, retrospectiveContext);
            return summary;
        }

        static IndividualSummary AssignIndividualScoreAndHint(IEnumerable<IndividualResult> subSessionResults)
        {
            var cpr = new List<float>();
            var hints = new List<KeyValuePair<HintOfImprovement, float>>();
            foreach (PerformanceDataInterpretation interpretedData in subSessionResults.Select(r => r.Interpretation))
            {
                cpr.Add(interpretedData.QcprScore);
                var descriptions = HintResolver.GetHintsOfImprovementDesc(interpretedData);
                if (descriptions.Any())
                {
                    // Only the first hint reported for each subsession enters the comparison.
                    hints.Add(descriptions.First());
                }
            }

            var strongestHintOverAllQualifyingSessions = HintOfImprovement.UnKnown;

            if (hints.Any())
            {
                // OrderByDescending is stable, so among equal values the earlier subsession's hint
                // wins; UnKnown remains when no subsession produced a hint.
                strongestHintOverAllQualifyingSessions = hints.OrderByDescending(kvp => kvp.Value).Select(kvp => kvp.Key).First();
            }

            var result = new IndividualSummary
            {
                UnweightedAverageQcprScoreOverAllQualifyingSessions = cpr.Any() ? Rounding.RoundToInt(cpr.Average()) : 0,
                StrongestHintOverAllQualifyingSessions = strongestHintOverAllQualifyingSessions
            };

            return result;
        }

        /// <summary>
        /// Uses the same selection as AssignIndividualScoreAndHint, but over any interpretations:
        /// the first hint of each, then the one with the highest value, or UnKnown when none is
        /// found.
        /// </summary>
        static HintOfImprovement GetStrongestHint(IEnumerable<PerformanceDataInterpretation> datas)
        {
            var hints = new List<KeyValuePair<HintOfImprovement, float>>();
            foreach (var d in datas)
            {
                List<KeyValuePair<HintOfImprovement, float>> descriptions = HintResolver.GetHintsOfImprovementDesc(d);
                if (descriptions.Any())
                {
                    hints.Add(descriptions.First());
                }
            }

            var result = HintOfImprovement.UnKnown;
            if (hints.Any())
            {
                result = hints.OrderByDescending(kvp => kvp.Value).Select(kvp => kvp.Key).First();
            }

            return result;
        }

        public static void SetSessionSummary(List<SubSessionDataSet> qualifyingSubSessions, int numberOfLearners, SessionSummary sessionSummary, ScoringContext retrospectiveContext)
        {
            // Except sums need to be divided by amount of learners to be a true average
            var sessionWeightedSummary = Aggregation.AggregatePerformanceData(qualifyingSubSessions.SelectMany(t => t.IndividualResults).Select(i => i.Interpretation.GetRelevantData()));
            // Only the count fields are divided; the other aggregated fields stay as Aggregation
            // produced them. A learner count of zero skips the division and keeps the raw sums.
            if (numberOfLearners > 0)
            {
                sessionWeightedSummary.Compressions /= numberOfLearners;
                sessionWeightedSummary.CompressionsWithLeaning /= numberOfLearners;
                sessionWeightedSummary.CompressionsWithAdequateDepth /= numberOfLearners;
                sessionWeightedSummary.Ventilations /= numberOfLearners;
                sessionWeightedSummary.VentilationsWithAdequateVolume /= numberOfLearners;
            }

            sessionSummary.Interpretation = new PerformanceDataInterpretation(sessionWeightedSummary, retrospectiveContext);
            // The hint comes from each subsession's own interpretation, not from the individual
            // results.
            sessionSummary.StrongestHintOverAllTests = GetStrongestHint(qualifyingSubSessions.Select(q => q.Interpretation));

            // With no qualifying subsessions, the average test score is left unchanged, because
            // Average throws on an empty sequence.
            if (qualifyingSubSessions.Any())
            {
                sessionSummary.UnweightedAverageQcprTestScore = qualifyingSubSessions.Average(q => q.CprScore);
            }
        }
    }
}
