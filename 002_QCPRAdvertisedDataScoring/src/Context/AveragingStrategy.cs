namespace QCPR.AdvertisedData.Scoring.Context
{
    /// <summary>
    /// Controls how sessions are combined into a learner's averaged results.
    /// </summary>
    public enum AveragingStrategy
    {
        /// <summary>
        /// If there are AT LEAST qualified TWO sessions averaging strategy
        /// will drop LOWEST test averages out of calculations (ONLY if more
        /// than two available). Same is done for highest sessions (The best ones).
        /// </summary>
        Standard,
        
        /// <summary>
        /// See explanation for Standard. But if there are JUST ONE session,
        /// this one is the subject for results
        /// </summary>
        EachPackage,
        
        /// <summary>
        /// See explanation for EachPackage and Standard, but all sessions
        /// are first average together (into a group average) and this group average
        /// is the subject for the rest of the logic
        /// </summary>
        ActivityAndBreaksBetween,

        /// <summary>
        /// Recordings keep no pauses, and the flow fraction of a recording is not averaged again.
        /// </summary>
        None,

        /// <summary>
        /// Pauses between activity periods count toward the averages of a recording.
        /// </summary>
        SimpleAverage,

        /// <summary>
        /// As SimpleAverage; the strategy of the CommunityResponders profile.
        /// </summary>
        WeightedOnTrainingTime
    }
}
