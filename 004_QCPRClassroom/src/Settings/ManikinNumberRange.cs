/*
 * Two numbering ranges, OneToFortyTwo and FortyThreeToEightyFour.
 */
namespace QCPRClassroom.Settings
{
    public enum ManikinNumberRange
    {
        OneToFortyTwo,
        FortyThreeToEightyFour
    }
}
