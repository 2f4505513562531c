namespace SharedAppWeb.Enums
{
    /// <summary>
    /// Improvement hint for a result. CompressDeeper is 0, so an unset field reads as that hint and
    /// not as UnKnown. Numbers are exchanged and must not change.
    /// </summary>
    public enum HintOfImprovement
    {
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
        UnKnown = 13
    }
}
