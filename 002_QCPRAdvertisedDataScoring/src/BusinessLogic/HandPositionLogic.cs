/*
 * Tells whether a manikin type supports hand position; only LittleBaby does.
 */
using QCPR.AdvertisedData.Scoring.DataCollection;

namespace QCPR.AdvertisedData.Scoring.BusinessLogic
{
    public static class HandPositionLogic
    {
        public static bool ManikinSupportsHandPosition(ManikinType manikinType) => manikinType == ManikinType.LittleBaby;
    }
}
