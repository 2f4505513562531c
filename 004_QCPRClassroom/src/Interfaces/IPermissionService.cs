/*
 * Checks camera permission, asks if needed, and returns whether it is granted.
 */
using System.Threading.Tasks;

namespace QCPRClassroom.Interfaces
{
    public interface IPermissionService
    {
        Task<bool> CheckAndAskForCameraPermission();
    }
}
