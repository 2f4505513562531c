/*
 * Session message that carries only the classroom id given to its constructor.
 */
namespace QCPRClassroom.Models.LearnerMessages
{
    public class ClassEnded : SessionMessage
    {
        public ClassEnded(string classroomId ) : base(classroomId)
        {
        }
    }
}
