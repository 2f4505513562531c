/*
 * Ties a learner in a classroom to the type of device they use.
 */
using QCPRClassroom.Enums;

namespace QCPRClassroom.Models.SignalrData
{
    public class LearnerDeviceTypeData
    {
        public string LearnerId { get; set; }
        public string ClassroomId { get; set; }
        public DeviceType TypeOfDevice { get; set; }
    }
}
