/*
 * Session message that carries the classroom id, plus a settable learner id.
 */
namespace QCPRClassroom.Models.LearnerMessages
{
    public class CheckClassromCode : SessionMessage
    {
        public CheckClassromCode(string classroomId) : base(classroomId)
        {
            
        }

        public string LearnerId { get; set; }
    }
}
