/*
 * Score thresholds for the green border: 75 by default and 84 for CADERM.
 */
namespace QCPR.AdvertisedData.Scoring.Feedback
{
    public static class GreenBorderConstants
    {
        public const int DEFAULT_GREENBORDER_THRESHOLD = 75;
        public const int CADERM_GREENBORDER_THRESHOLD = 84;
    }
}
