/*
 * Minimum counts, two compressions and two ventilations, named as required for a CPR score.
 */
namespace QCPR.AdvertisedData.Scoring
{
    public static class RequirementConstants
    {
        public const int MINIMAL_AMOUNT_OF_COMPRESSIONS_REQUIRED_IN_CPR_SCORE = 2;
        public const int MINIMAL_AMOUNT_OF_VENTILATIONS_REQUIRED_IN_CPR_SCORE = 2;
    }
}
