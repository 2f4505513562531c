/*
 * Classroom stages in order, plus Unknown, which VirtualClassroomStatusEnum lacks.
 */
namespace QCPRClassroom.Enums
{
    public enum ClassroomStatus
    {
        Welcome,
        Lobby,
        Warmup,
        Training,
        Result,
        Unknown
    }
}
