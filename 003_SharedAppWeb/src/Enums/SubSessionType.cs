/*
 * Lists the kinds of sub-session, with Unknown as the zero default.
 */
namespace SharedAppWeb.Enums
{
    public enum SubSessionType
    {
        Unknown = 0,
        Training = 1,
        Test = 2,
        Race = 3
    }
}
