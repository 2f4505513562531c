namespace QCPR.AdvertisedData.Scoring.MissingDependencies
{
    /// <summary>
    /// Error codes passed to Log.Error by name.
    /// </summary>
    internal static class LogCodes
    {
        /// <summary>
        /// A virtual sensor got a data status it cannot handle.
        /// </summary>
        public const string VSDST05 = "VSDST05";
    }
}
