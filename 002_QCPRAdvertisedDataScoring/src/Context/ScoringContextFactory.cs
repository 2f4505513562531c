/*
 * Builds ScoringContext instances in three ways: a fixed default, one per ScoringContextType from
 * a ScoringConfig, and a copy with a different manikin. The context type decides the session mode,
 * so callers pass only the type plus the session details. Profile comes from the config in the
 * per-type path.
 */
using System;
using QCPR.AdvertisedData.Scoring.DataCollection;

namespace QCPR.AdvertisedData.Scoring.Context
{
    public static class ScoringContextFactory
    {
        public static ScoringContext DefaultScoringContext
        {
            get
            {
                // Each read of DefaultScoringContext builds a new context with the Neutral
                // profile, Test mode, the ThirtyTwo session type, threshold 99 and the
                // LiveTraining type. It uses the default LittleAnne manikin, and its SessionStart
                // is the time of that read. Its mode, Test, is not the one
                // CreateScoringContextForType pairs with LiveTraining.
                const float defaultScoreThreshold = 99f;
                return new ScoringContext(
                    profile: ScoringAndFeedbackProfile.Neutral, 
                    sessionMode: SessionMode.Test, 
                    sessionType: SessionType.ThirtyTwo,
                    settingScoreThreshold: defaultScoreThreshold, 
                    scoringContextType: ScoringContextType.LiveTraining);
            }
        }

        public static ScoringContext CreateScoringContextForType(ScoringConfig config, ScoringContextType scoringContextType, SessionType sessionType, float settingsScoreThreshold, ManikinType manikinType = ManikinType.LittleAnne)
        {
            switch (scoringContextType)
            {
                case ScoringContextType.LiveTraining:   return new ScoringContext(config.Profile, SessionMode.Training,      sessionType,              settingsScoreThreshold, scoringContextType, manikinType);
                // Training summaries use the config's ProcessSummariesAs session type and ignore
                // the sessionType argument; every other case passes sessionType through.
                case ScoringContextType.TrainingSummary:return new ScoringContext(config.Profile, SessionMode.Training,      config.ProcessSummariesAs,settingsScoreThreshold, scoringContextType, manikinType);
                case ScoringContextType.LiveTest:       return new ScoringContext(config.Profile, SessionMode.Test,          sessionType,              settingsScoreThreshold, scoringContextType, manikinType);
                case ScoringContextType.TestSummary:    return new ScoringContext(config.Profile, SessionMode.Test,          sessionType,              settingsScoreThreshold, scoringContextType, manikinType);
                case ScoringContextType.LiveRace:       return new ScoringContext(config.Profile, SessionMode.Race,          sessionType,              settingsScoreThreshold, scoringContextType, manikinType);
                case ScoringContextType.RaceSummary:    return new ScoringContext(config.Profile, SessionMode.Race,          sessionType,              settingsScoreThreshold, scoringContextType, manikinType);
                // SessionSummary maps to RetroSpective mode, the reverse of
                // ScoringContextTypeResolver.ResolveSummaryScoringContextType.
                case ScoringContextType.SessionSummary: return new ScoringContext(config.Profile, SessionMode.RetroSpective, sessionType,              settingsScoreThreshold, scoringContextType, manikinType);
                default:
                    // An unlisted context type throws rather than yielding a default context.
                    throw new NotImplementedException($"Can not create ScoringContext for unknown ScoringContextType: {scoringContextType}");
            }
        }

        public static ScoringContext ChangeDeviceType(ScoringContext original, ManikinType newManikinType)
        {
            // Copies every setting, SessionStart included, so only the manikin changes. Leaving
            // SessionStart out would reset it to the current time.
            return new ScoringContext(original.Profile, original.SessionMode, original.SessionType, original.SettingsScoreThreshold, original.ScoringContextType, newManikinType, original.SessionStart);
        }
    }
}
