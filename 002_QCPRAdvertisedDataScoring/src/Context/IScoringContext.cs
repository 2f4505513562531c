/*
 * Read-only session facts the reduction rules depend on: mode and type, score threshold, the start
 * time used for grace periods, context type, which activities are relevant, and manikin type.
 */
using System;
using QCPR.AdvertisedData.Scoring.DataCollection;

namespace QCPR.AdvertisedData.Scoring.Context
{
    internal interface IScoringContext
    {
        SessionMode SessionMode { get; }
        SessionType SessionType { get; }
        float SettingsScoreThreshold { get; }
        DateTimeOffset SessionStart { get; }
        ScoringContextType ScoringContextType { get; }
        bool CompressionsAreRevelant { get; }
        bool VentilationsAreRelevant { get; }
        bool BothCompressionsAndVentilationsAreRelevant { get; }
        ManikinType ManikinType { get; }
    }
}
