/*
 * Lists the session modes: training, in-session test and race.
 */
namespace SharedAppWeb.Enums
{
    public enum SessionMode
    {
        Training = 0,
        InSessionTest = 1,
        Race = 2
    }
}
