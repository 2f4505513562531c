/*
 * Holds scoring settings whose defaults the constructor derives from the chosen profile; every
 * property except Profile can still be set afterwards. The Research profile stores low-level data
 * and processes summaries as manikin and session. The community-responder profile excludes
 * training data, does not base live hints on partial samples, and weights flow-fraction reductions
 * by training time. Any other profile gets training data, partial-sample hints, simple averaging,
 * no low-level data and manikin-only summaries.
 */
using QCPR.AdvertisedData.Scoring.Context;

namespace QCPR.AdvertisedData.Scoring
{
    /// <summary>Profiles meant to be run as defaults from the configuration.</summary>
    public class ScoringConfig
    {
        public ScoringConfig(ScoringAndFeedbackProfile profile)
        {
            Profile = profile;

            // Baseline
            var isResearchProfile = profile == ScoringAndFeedbackProfile.Research;
            var isCommunityProfile = profile == ScoringAndFeedbackProfile.CommunityResponders;

            IncludeTrainingData = !isCommunityProfile;
            BaseLiveHintOnPartialSample = !isCommunityProfile;
            StoreLowLevelData = isResearchProfile;
            // StartSessionMode and StartSessionType are not set here, so they keep their enum
            // default values until assigned.
            ProcessSummariesAs = isResearchProfile ? SessionType.ManikinAndSession : SessionType.Manikin;
            FlowFractionScoreReductionCalculationStrategy = isCommunityProfile ? AveragingStrategy.WeightedOnTrainingTime : AveragingStrategy.SimpleAverage;
        }
        public ScoringAndFeedbackProfile Profile { get; }

        public int DefaultFeedbackScoreThreshold { get; set; } = 75;

        public bool ShowDataCollectionInfoInConsole { get; set; }

        public SessionMode StartSessionMode { get; set; }

        public SessionType StartSessionType { get; set; }

        public AveragingStrategy FlowFractionScoreReductionCalculationStrategy { get; set; }

        public bool IncludeTrainingData { get; set; }

        public bool UseLittleBabyScoringAtGroupLevelWhenAtLeastOneLittleBabyWasUsed { get; set; }

        public SessionType ProcessSummariesAs { get; set; }

        public bool StoreLowLevelData { get; set; }

        public bool BaseLiveHintOnPartialSample { get; set; }
    }
}
