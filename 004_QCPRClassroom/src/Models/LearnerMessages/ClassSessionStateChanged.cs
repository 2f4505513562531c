/*
 * Session message that pairs the classroom id with a settable session status value.
 */
namespace QCPRClassroom.Models.LearnerMessages
{
    public class ClassSessionStateChanged : SessionMessage
    {
        public ClassSessionStateChanged(string classroomId) : base(classroomId)
        {

        }

        public SessionStatus SessionState { get; set; }
    }
}
