/*
 * Ties a learner in a classroom to a chosen nickname string.
 */
namespace QCPRClassroom.Models.SignalrData
{
    public class LearnerNickNameData
    {
        public string LearnerId { get; set; }
        public string ClassroomId { get; set; }
        public string NickName { get; set; }
    }
}
