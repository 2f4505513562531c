/*
 * Names a learner and a classroom, with no other data.
 */
namespace QCPRClassroom.Models.SignalrData
{
    public class LearnerLeaveClassData
    {
        public string LearnerId { get; set; }
        public string ClassroomId { get; set; }
    }
}
