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
        Unknown = 4,
        // Session types the summaries are processed as (ScoringConfig.ProcessSummariesAs)
        Manikin = 5,
        ManikinAndSession = 6,
        // Names the app uses; those that mean one of the types above are names of that type, the others score both
        Live = 7,
        ActiveDrill = 8,
        EffectiveVentilationPractice = 9,
        C30 = 10,
        V10 = 11,
        CV32 = 12,
        // The class's training session (web type 0), the one type the camera learner trains in
        ChangeSessionType = Training,
        Cpr = ThirtyTwo,
        Test = 15,
        Tpr = 16,
        Debrief = 17,
        CompressionSession = CompressionsOnly,
        VentilationSession = VentilationsOnly,
        CpRSession = ThirtyTwo,
        AdultBreathing = 21,
        SixtyBpmChestComprssionsOnly = CompressionsOnly,
        InSessionTest = 23,
        Training = CompressionsOnly,
        Race = CompressionsOnly,
        Evaluation = 26,
        Compression = CompressionsOnly,
        CPR = ThirtyTwo,
        Nch = CompressionsOnly,
        Rcp = VentilationsOnly,
        OutSession = 31,
        TestingSession = 32,
        Ventilation = VentilationsOnly,
        CompressionAndVentilation = ThirtyTwo,
        Full = ThirtyTwo
    }
}
