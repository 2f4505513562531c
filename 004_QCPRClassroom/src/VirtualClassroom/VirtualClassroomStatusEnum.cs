/*
 * Classroom stages like ClassroomStatus, but without an Unknown value.
 */
namespace QCPRClassroom.VirtualClassroom
{
    public enum VirtualClassroomStatusEnum
    {
        Welcome,
        Lobby,
        Warmup,
        Training,
        Result
    }
}
