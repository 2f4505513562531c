// Message csr_mobile_bluetooth_record_status_msg
namespace QCPR.AdvertisedData.Scoring.Context
{
    /// <summary>
    /// Values are fixed at 0 to 6, so stored numbers keep their meaning even if members are moved.
    /// </summary>
    public enum RecordingStatus
    {
        Start = 0,
        BecameActive = 1,
        Active = 2,
        BreakStart = 3,
        Break = 4,
        BreakEnd = 5,
        End = 6,
    }
}
