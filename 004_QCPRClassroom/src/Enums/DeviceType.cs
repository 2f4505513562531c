/*
 * Two device kinds, LittleAnne as value 0 and VirtualManikin as 1.
 */
namespace QCPRClassroom.Enums
{
    public enum DeviceType
    {
        LittleAnne,
        VirtualManikin
    }
}
