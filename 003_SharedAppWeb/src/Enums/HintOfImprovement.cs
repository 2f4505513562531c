/*
 * Lists the hints that tell a learner what to improve. Each name is given an explicit number, so
 * it keeps its value.
 */
namespace SharedAppWeb.Enums
{
    public enum HintOfImprovement
    {
        /// <summary>
        /// CompressDeeper is zero, so any result whose hint is never set reads as this one.
        /// </summary>
        CompressDeeper = 0,
        CompressionCycles = 1,
        IncompleteRelease = 2,
        FlowFraction = 3,
        CompressionTooDeep = 4,
        TooHighRate = 5,
        TooLowRate = 6,
        Good = 7,
        VentilationCycles = 8,
        VentilationVolume = 9,
        VentilationVolumeGood = 10,
        PreVentsTooFewScoreReduction = 11,
        PreVentsTooManyScoreReduction = 12,
        UnKnown = 13,
        // Names the app's mapper sends, added after the existing numbers.
        None = 14,
        CompressionsPerSetTooBig = 15,
        /// <summary>
        /// Pairs such as TooHighRate and CompressionRateTooHigh carry different numbers, so a check
        /// for one does not match the other.
        /// </summary>
        CompressionRateTooHigh = 16,
        Inactivity = 17,
        CompressionRateTooLow = 18,
        CompressionsDepthTooHigh = 19,
        CompressionsDepthTooLow = 20,
        IncompleteRecoil = 21,
        LittleCompressions = 22,
        LowVentilationVolume = 23,
        MediumVentilationVolume = 24,
        VentilationsPerSetTooBig = 25,
        VentilationsWithTooMuchVolume = 26,
        WaitingForDevice = 27
    }
}
