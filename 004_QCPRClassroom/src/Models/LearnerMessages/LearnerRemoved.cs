/*
 * Session message that carries the classroom id and a settable session id.
 */
namespace QCPRClassroom.Models.LearnerMessages
{
    public class LearnerRemoved : SessionMessage
    {
        public LearnerRemoved(string classroomId) : base(classroomId)
        {

        }

        public string SessionId { get; set; }
    }
}
