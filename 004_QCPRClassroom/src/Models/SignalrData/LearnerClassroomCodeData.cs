/*
 * Data carrier holding only the identifier of a classroom as a string.
 */
using QCPR.AdvertisedData.Scoring.Feedback;

namespace QCPRClassroom.Models.SignalrData
{
    public class LearnerClassroomCodeData
    {
        public string ClassroomId { get; set; }
    }
}
