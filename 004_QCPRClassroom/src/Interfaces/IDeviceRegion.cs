/*
 * Returns the device's region code as a string.
 */
namespace QCPRClassroom.Interfaces
{
    public interface IDeviceRegion
    {
        string GetRegionCode();
    }
}
