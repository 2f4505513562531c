/*
 * What a sample's counts show; an unset value reads as NoActivity, which is 0.
 */
namespace QCPR.AdvertisedData.Scoring.DataCollection
{
    public enum IncrementStatus
    {
        NoActivity     = 0, //0x0000
        LearnerActivity= 1, //0x0001
        CountsReset    = 2  //0x0002
    }
}
