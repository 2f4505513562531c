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
        // Names the app uses; they score both, except CompressionSession and VentilationSession, which score as CompressionsOnly and VentilationsOnly
        Live = 7,
        ActiveDrill = 8,
        EffectiveVentilationPractice = 9,
        C30 = 10,
        V10 = 11,
        CV32 = 12,
        // The class's training session (web type 0), the one type the camera learner trains in
        ChangeSessionType = Training,
        Cpr = 14,
        Test = 15,
        Tpr = 16,
        Debrief = 17,
        CompressionSession = 18,
        VentilationSession = 19,
        CpRSession = 20,
        AdultBreathing = 21,
        SixtyBpmChestComprssionsOnly = 22,
        InSessionTest = 23,
        Training = 24,
        Race = 25,
        Evaluation = 26,
        Compression = 27,
        CPR = 28,
        Nch = 29,
        Rcp = 30,
        OutSession = 31,
        TestingSession = 32,
        Ventilation = 33,
        CompressionAndVentilation = 34,
        Full = 35
    }
}
