/*
 * URL schemes for opening other apps; Preserve keeps every member from being stripped by the
 * linker.
 */
using Xamarin.Forms.Internals;

namespace QCPRClassroom.Constants
{
    [Preserve(AllMembers = true)]
    public class AppLinkUrl
    {
        public const string HeartSaver = "QCPRHeartSaver://";
        public const string CadermInteractive = "CADERMInteractive://";
    }
}
