using System;

namespace QCPR.AdvertisedData.Scoring.Feedback
{
    [Serializable]
    public enum HintOfImprovement
    {
        CompressDeeper, // "Press deeper during compressions"
        CompressionCycles, // "Provide at least 2 compressions with each compression cycle."
        IncompleteRelease, // "Release completely between compressions"
        FlowFraction, // "Kill downtime : possible reduction in blood flow to the brain"
        CompressionTooDeep, // "Do not compress beyond the surface."
        TooHighRate, // "Do not compress too quickly."
        TooLowRate, // "Compress faster."
        Good, // "Great performance, don't stop!"
        VentilationCycles, // "Provide at least 2 ventilations with each ventilation cycle."
        VentilationVolume, // "Ventilate as much as is needed."
        /// <summary>
        /// Has no matching reduction.
        /// </summary>
        VentilationVolumeGood,
        PreVentsTooFewScoreReduction, // Not used as per 19.3.2020 (ventilations are not always included)
        PreVentsTooManyScoreReduction, // Not used as per 19.3.2020 (ventilations are not always included)
        UnKnown, // Something went wrong if this ends up in one of the hint fields
        HandPosition, // "Place your hand (half) in the middle of the chest"
        // Names the app uses; the library itself never gives them (numbers go on from 15)
        CenterOnChest,
        CompressionDepth_NotDeepEnough,
        CompressionDepth_TooDeep,
        CompressionFraction_TooFewOrFewMissed,
        CompressionHandPosition_Incorrect,
        CompressionLeaned,
        CompressionRateTooHigh,
        CompressionRateTooLow,
        CompressionRate_TooFast,
        CompressionRate_TooSlow,
        CompressionRelease_NotDeepEnough,
        CompressionsDepthTooHigh,
        CompressionsDepthTooLow,
        CompressionsPerSetNotThirty,
        CompressionsPerSetTooBig,
        DEPTH,
        Deeper,
        Depth2,
        DidNotReleaseFully,
        Faster,
        GoodDepth,
        GoodInflation,
        HAND_PLACEMENT,
        Hints_None_GoodJob,
        INSUFFICIENCY_OF_COMPRESSIONS_OR_VENTILATIONS,
        Inactivity,
        IncompleteRecoil,
        InflationNotDone,
        InterruptionTime_TooLong,
        LeaningUp,
        LittleCompressions,
        LowVentilationVolume,
        MediumVentilationVolume,
        NoDataAssessed,
        NoHintsTriggered,
        None,
        None2,
        Perfect,
        PerformanceIsCardiopulmonarilyPerfect,
        PressFaster,
        PressHarder,
        ProlongPausesBetweenCompressionSets,
        RATE_TOO_FAST,
        RATE_TOO_SLOW,
        RESIDUAL_LEANING,
        RateIsTooHigh,
        RateIsTooLow,
        RateTooFast,
        RateTooShallow,
        RateTooSlow,
        RemoveLeftHand,
        RightFrequency,
        SensorIsTurnedOff,
        SessionTypeManikin,
        Session_CompressionPerSetNot30VersusTwo,
        Session_VentilationsExceeds30InASet,
        Session_VentilationsPerSetNotTwoVersus30,
        ShouldCompressDeeper,
        Slower,
        THIRTY_COMPRESSIONS_INSUFFICIENT_VENTILATIONS,
        THIRTY_COMPRESSIONS_TWO_VENTILATIONS_EXCESSIVE_INTERACTION_TIME,
        TIDAL_VOLUME_EXCESSIVE,
        TWO_VENTILATIONS_AND_30_COMPRESSIONS,
        TooDeep,
        TooFast,
        TooFast2,
        TooFewVentilations,
        TooManyVentilations,
        TooSlow,
        TooSlow2,
        Unknown,
        UnknownButLikelyLeakingAir,
        UseFullRecoil,
        VentilationDepth_NotDeepEnough,
        VentilationFraction_TooFewBeforeCompressions,
        VentilationFraction_TooFewOrFewMissed,
        VentilationFraction_TooManyBeforeCompressions,
        VentilationsArePositive,
        VentilationsArePositiveAndTooOftenCombinedWithCompressionPause,
        VentilationsPerSetTooBig,
        VentilationsWithTooMuchVolume,
        WaitingForDevice,
        OptimalRelease,
        OptimalCompressionCombined,
        HighRateOfCompression,
        LowRateOfCompression,
        OptimalCompressionDepth,
        OptimalVentilation,
        OptimalHandPosition,
    }
}
