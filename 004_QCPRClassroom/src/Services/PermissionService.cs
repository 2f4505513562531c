/*
 * Makes sure the app may use the camera, asking only when permission is not already granted. If
 * the request still does not end in Granted, it shows a localized alert through the page dialog
 * service and returns false.
 */
using System.Threading.Tasks;
using Prism.Services;
using QCPRClassroom.Interfaces;
using QCPRClassroom.Language;
using Xamarin.Essentials;

namespace QCPRClassroom.Services
{
    public class PermissionService : IPermissionService
    {
        private readonly PageDialogService _pageDialogService;

        public PermissionService(PageDialogService pageDialogService)
        {
            _pageDialogService = pageDialogService;
        }

        public async Task<bool> CheckAndAskForCameraPermission()
        {
            var status = await Permissions.CheckStatusAsync<Permissions.Camera>();

            if (status == PermissionStatus.Granted)
                return true;

            // Runs for any status other than Granted, such as denied or unknown.
            status = await Permissions.RequestAsync<Permissions.Camera>();

            var hasPermission = status == PermissionStatus.Granted;
            if (!hasPermission)
            {
                // Awaited, so the caller receives false only after the alert has been dismissed.
                await _pageDialogService.DisplayAlertAsync(Localization.MissingCameraPermissionTitle, Localization.MissingCameraPermissionMessage, Localization.Ok);
            }
            return hasPermission;
        }
    }
}
