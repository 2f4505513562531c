/*
 * Session message that carries the classroom id, plus a settable nickname and session id.
 */
namespace QCPRClassroom.Models.LearnerMessages
{
    public class LearnerAdded : SessionMessage
    {
        public LearnerAdded(string classroomId) : base(classroomId)
        {
        }
        
        public string NickName { get; set; }
        public string SessionId { get; set; }
    }
}
