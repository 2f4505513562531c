/*
 * Whether a learner session is stopped, started or unknown.
 */
using Xamarin.Forms.Internals;

namespace QCPRClassroom.Models.LearnerMessages
{
    [Preserve(AllMembers = true)]
    public enum SessionStatus
    {
        Stopped,
        Started,
        Unknown
    }
}
