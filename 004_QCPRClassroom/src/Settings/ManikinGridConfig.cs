/*
 * Six grid shapes named by two dimensions, valued 0 through 5.
 */
namespace QCPRClassroom.Settings
{
    public enum ManikinGridConfig : int
    {
        FiveByFour,
        FourByFive,
        SixByFive,
        FiveBySix,
        SixBySeven,
        SevenBySix
    }
}
