namespace QCPR.AdvertisedData.Scoring.Context
{
    /// <summary>
    /// DetermineBasedOnCompressionAndVentilations defers the type to the counts recorded.
    /// </summary>
    public enum SessionType
    {
        CompressionsOnly = 0,
        ThirtyTwo = 1,
        VentilationsOnly = 2,
        DetermineBasedOnCompressionAndVentilations = 3,
        Unknown = 4
    }
}
