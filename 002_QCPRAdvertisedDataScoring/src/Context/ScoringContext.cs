/*
 * Holds the settings a score is computed under: profile, session mode and type, manikin, threshold
 * and start time. IsLive is fixed once, in the constructor, from the context type. Compression and
 * ventilation relevance are recomputed from the session type on each read.
 */
using System;
using QCPR.AdvertisedData.Scoring.DataCollection;

namespace QCPR.AdvertisedData.Scoring.Context
{
    public class ScoringContext : IScoringContext
    {
        public ScoringContext(ScoringAndFeedbackProfile profile, SessionMode sessionMode, SessionType sessionType, float settingScoreThreshold, ScoringContextType scoringContextType, ManikinType manikinType = ManikinType.LittleAnne, DateTimeOffset? sessionStartOverride = null)
        {
            Profile = profile;
            SessionMode = sessionMode;
            SessionType = sessionType;
            SettingsScoreThreshold = settingScoreThreshold;
            ScoringContextType = scoringContextType;
            // ScoringContextTypeResolver throws for an unlisted context type, so such a context
            // can't be constructed.
            IsLive = ScoringContextTypeResolver.IsLiveContext(scoringContextType);
            ManikinType = manikinType;
            // Without an override, the start is the moment of construction; ChangeDeviceType
            // passes the old start on so it survives.
            SessionStart = sessionStartOverride ?? DateTimeOffset.Now;
        }

        public ScoringAndFeedbackProfile Profile { get; }
        public ScoringContextType ScoringContextType { get; }
        public SessionMode SessionMode { get; }
        public SessionType SessionType { get; }
        public ManikinType ManikinType { get; }
        public bool IsLive { get; }
        /// <summary>
        /// Every session type except VentilationsOnly counts compressions; likewise, only
        /// CompressionsOnly drops ventilations.
        /// </summary>
        public bool CompressionsAreRevelant => SessionType != SessionType.VentilationsOnly;
        public bool VentilationsAreRelevant => SessionType != SessionType.CompressionsOnly;
        public bool BothCompressionsAndVentilationsAreRelevant => CompressionsAreRevelant && VentilationsAreRelevant;
        public float SettingsScoreThreshold { get; }
        public DateTimeOffset SessionStart { get; }
    }
}
