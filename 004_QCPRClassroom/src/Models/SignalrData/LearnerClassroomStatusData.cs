/*
 * Data carrier holding only a classroom identifier string, like LearnerClassroomCodeData.
 */
namespace QCPRClassroom.Models.SignalrData
{
    public class LearnerClassroomStatusData
    {
        public string ClassroomId { get; set; }
    }
}
