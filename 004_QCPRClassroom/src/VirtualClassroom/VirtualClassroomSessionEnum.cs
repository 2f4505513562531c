/*
 * Four session kinds, from compressions only to CPR with AED.
 */
namespace QCPRClassroom.VirtualClassroom
{
    public enum VirtualClassroomSessionEnum
    {
        CompressionsOnly,
        VentilationsOnly,
        CPR,
        CPRWithAED
    }
}
