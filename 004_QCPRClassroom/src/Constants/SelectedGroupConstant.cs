/*
 * Group labels A, B and C as static strings; instances carry no state.
 */
namespace QCPRClassroom.Constants
{
    public class SelectedGroupConstant
    {
        public SelectedGroupConstant()
        {
        }

        public static readonly string A = "A";

        public static readonly string B = "B";

        public static readonly string C = "C";
    }
}
