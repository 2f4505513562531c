namespace QCPR.AdvertisedData.Scoring.Context
{
    /// <summary>
    /// RetroSpective mode is checked by ReductionHelper.IsRetrospective.
    /// </summary>
    public enum SessionMode
    {
        Training = 0,
        Test = 1,
        Race = 2,
        RetroSpective = 3,
        /// <summary>
        /// The app's name for a test held in class; it is the Test mode.
        /// </summary>
        Class = Test
    }
}
