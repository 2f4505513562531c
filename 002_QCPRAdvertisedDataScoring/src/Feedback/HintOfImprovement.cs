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
    }
}
