/*
 * Manikin counts whose underlying values are the counts themselves: 20, 30, 42.
 */
namespace QCPRClassroom.Settings
{
    public enum AmountOfManikins
    {
        Twenty = 20,
        Thirty = 30,
        FortyTwo = 42
    }
}
