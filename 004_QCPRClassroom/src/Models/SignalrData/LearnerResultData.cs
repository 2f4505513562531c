/*
 * Carries one learner's score, flaw hint, compression count and location within a classroom.
 * Create fills every field in one call, and a result can be flagged as intermediate.
 */
using QCPR.AdvertisedData.Scoring.Feedback;

namespace QCPRClassroom.Models.SignalrData
{
    public class LearnerResultData
    {
        public string LearnerId { get; set; }
        public string ClassroomId { get; set; }
        public int Score { get; set; }
        public bool IsIntermediateResult { get; set; }
        public HintOfImprovement MajorFlaw { get; set; }
        public int NumberOfCompressions { get; set; }
        public LearnerLocationData Location { get; set; }

        /// <summary>
        /// Builds a result in one call. isIntermediateResult defaults to false, so callers must
        /// mark partial results explicitly. learnerLocation is stored exactly as given, including
        /// null.
        /// </summary>
        public static LearnerResultData Create(string classroomId
                                             , string learnerId
                                             , int score
                                             , HintOfImprovement majorFlaw
                                             , int numberOfCompressions
                                             , LearnerLocationData learnerLocation
                                             , bool isIntermediateResult = false
                                              )
        {
            return new LearnerResultData
            {
                ClassroomId = classroomId,
                LearnerId = learnerId,
                IsIntermediateResult = isIntermediateResult,
                Score = score,
                MajorFlaw = majorFlaw,
                NumberOfCompressions = numberOfCompressions,
                Location = learnerLocation
            };
        }
    }
}
