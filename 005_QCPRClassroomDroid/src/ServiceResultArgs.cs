/*
 * Holds an activity request code together with its result code.
 */
using Android.App;

namespace QCPRClassroom.Droid
{
    public class ServiceResultArgs
    {
        public int RequestCode { get; set; }

        public Result ResultCode { get; set; }
    }
}
