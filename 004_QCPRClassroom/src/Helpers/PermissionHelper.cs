/*
 * Makes sure a Xamarin.Essentials permission is held by checking its status and prompting only
 * when it is not already granted.
 */
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace QCPRClassroom.Helpers
{
    public class PermissionHelper
    {
        public static async Task<PermissionStatus> CheckAndRequestPermissionAsync<T>(T permission)
            where T : Xamarin.Essentials.Permissions.BasePermission
        {
            var status = await permission.CheckStatusAsync();
            if (status != PermissionStatus.Granted)
            {
                status = await permission.RequestAsync();
            }

            // Returns the status after any prompt, which may still be a non-granted value, so
            // callers must test it.
            return status;
        }
    }
}
