/*
 * Base message that holds a classroom id, fixed once by the constructor.
 */
namespace QCPRClassroom.Models.LearnerMessages
{
    public class SessionMessage
    {
        public SessionMessage(string classroomId)
        {
            ClassroomId = classroomId;
        }

        public string ClassroomId { get; }
    }
}
