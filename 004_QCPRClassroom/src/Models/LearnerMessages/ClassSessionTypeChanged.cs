/*
 * Session message that pairs the classroom id with a settable SessionType value, taken from the
 * imported scoring namespaces.
 */
using QCPR.AdvertisedData.Scoring;
using QCPR.AdvertisedData.Scoring.Context;

namespace QCPRClassroom.Models.LearnerMessages
{
    public class ClassSessionTypeChanged : SessionMessage
    {
        public ClassSessionTypeChanged(string classroomId) : base(classroomId)
        {

        }

        public SessionType SessionType { get; set; }
    }
}
