namespace QCPR.AdvertisedData.Scoring.DataCollection
{
    /// <summary>
    /// Holds the counts a manikin had reported when the current recording or sub-session began.
    /// The manikin reports running totals, so subtracting the offset makes counts start at zero.
    /// </summary>
    internal class OffsetTracker
    {
        private bool _offsetHeld;

        /// <summary>
        /// An empty record until an offset is saved, never null.
        /// </summary>
        public PerformanceData Offset { get; private set; } = new PerformanceData();

        /// <summary>
        /// Saves the sample only when no offset is held, so the first complete sample after a start
        /// or reset becomes the baseline and later samples are measured against it.
        /// </summary>
        public void TrySaveOffset(PerformanceData sample)
        {
            if (!_offsetHeld) SaveOffset(sample);
        }

        public void SaveOffset(PerformanceData sample)
        {
            Offset = sample.Copy();
            _offsetHeld = true;
        }

        public void Reset()
        {
            Offset = new PerformanceData();
            _offsetHeld = false;
        }
    }
}
