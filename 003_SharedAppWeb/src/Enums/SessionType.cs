/*
 * Lists the activity types a sub-session can be scored as, with CompressionsOnly as the zero
 * default.
 */
namespace SharedAppWeb.Enums
{
    public enum SessionType
    {
        CompressionsOnly = 0,
        ThirtyTwo = 1,
        VentilationsOnly = 2,
        FifteenTwo = 3
    }
}
