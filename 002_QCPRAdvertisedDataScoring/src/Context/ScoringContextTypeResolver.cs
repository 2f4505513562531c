/*
 * Maps between session modes and scoring context types. It turns a mode into its live or summary
 * context type, and a context type into whether it is live. ScoringContext uses the last mapping
 * to set IsLive.
 */
using System;

namespace QCPR.AdvertisedData.Scoring.Context
{
    public static class ScoringContextTypeResolver
    {
        /// <summary>
        /// RetroSpective has no live context type, so it falls through to the throw, as any
        /// unlisted mode does.
        /// </summary>
        public static ScoringContextType ResolveLiveScoringContextType(SessionMode sessionMode)
        {
            switch (sessionMode)
            {
                case SessionMode.Training:  return ScoringContextType.LiveTraining;
                case SessionMode.Test:      return ScoringContextType.LiveTest;
                case SessionMode.Race:      return ScoringContextType.LiveRace;
            }

            throw new NotImplementedException($"Cant resolve ScoringContextType for SessionMode: {sessionMode}.");
        }

        /// <summary>
        /// Every mode shown, RetroSpective included, has a summary type; any other value throws.
        /// </summary>
        public static ScoringContextType ResolveSummaryScoringContextType(SessionMode sessionMode)
        {
            switch (sessionMode)
            {
                case SessionMode.Training:      return ScoringContextType.TrainingSummary;
                case SessionMode.Test:          return ScoringContextType.TestSummary;
                case SessionMode.Race:          return ScoringContextType.RaceSummary;
                case SessionMode.RetroSpective: return ScoringContextType.SessionSummary;
            }

            throw new NotImplementedException($"Cant resolve ScoringContextType for SessionMode: {sessionMode}");
        }

        /// <summary>
        /// The three Live types return true and the four summary types return false. Anything else
        /// throws ArgumentOutOfRangeException, which ScoringContext's constructor does not catch.
        /// </summary>
        public static bool IsLiveContext(ScoringContextType type)
        {
            switch (type)
            {
                case ScoringContextType.LiveTraining:
                case ScoringContextType.LiveTest:
                case ScoringContextType.LiveRace:
                    return true;
                case ScoringContextType.TrainingSummary:
                case ScoringContextType.TestSummary:
                case ScoringContextType.RaceSummary:
                case ScoringContextType.SessionSummary:
                    return false;
                default:
                    throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }
        }
    }
}
