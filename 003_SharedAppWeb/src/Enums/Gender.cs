/*
 * Lists gender options, with Unknown as the zero default.
 */
namespace SharedAppWeb.Enums
{
    public enum Gender
    {
        Unknown = 0,
        Female = 1,
        Male = 2,
        Other = 3,
        Private = 4
    }
}
