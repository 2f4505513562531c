/*
 * Ties a learner in a classroom to one improvement hint from scoring feedback.
 */
using QCPR.AdvertisedData.Scoring.Feedback;

namespace QCPRClassroom.Models.SignalrData
{
    public class LearnerHintOfImprovementData
    {
        public string LearnerId { get; set; }
        public string ClassroomId { get; set; }
        public HintOfImprovement Hint { get; set; }
    }
}
