namespace QCPR.AdvertisedData.Scoring.DataCollection
{
    /// <summary>
    /// Hex values are explicit; Unknown 0 marks out-of-bounds input.
    /// </summary>
    public enum AggregationLevel
    {
        Unknown      = 0x0000, // Setting violation of bounds
        Sample       = 0x0001,
        Subsession   = 0x0002,
        Individual   = 0x0003, // Contains both data and dataset / 
        GroupAverage = 0x0004, // Contains only dataset / used for individual
        GroupAggregate = 0x0005 // Used for representing retrospective scoring mode
    }
}
