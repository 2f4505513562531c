/*
 * Checks location permission and services, then Bluetooth, prompting the user to enable each when
 * it is off. EnableBluetoothWithDependentService chains the location check into the Bluetooth
 * check and reports both results in one callback. That callback may run after the returned task
 * completes, because each enable step finishes only when the user returns from a system screen.
 */
using Prism.Services;
using QCPRClassroom.Helpers;
using QCPRClassroom.Interfaces;
using QCPRClassroom.Language;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace QCPRClassroom.Droid.Services
{
    public class DeviceService : IDeviceService
    {
        public void CheckAndEnableBluetooth(Action<bool> callback)
        {
            var bluetooth = DependencyService.Get<IBluetoothService>();
            // When Bluetooth is already on, the callback runs at once with true; otherwise it runs
            // once the system enable dialog returns.
            if (!bluetooth.IsEnabled)
            {
                bluetooth.EnableBluetooth(callback);
            }
            else
                callback?.Invoke(true);
        }

        public async Task EnableBluetoothWithDependentService(IPageDialogService dialogService, Action<bool, bool> callback)
        {
            // Bluetooth is checked even when location is off; for example, denied permission with
            // Bluetooth on gives callback(false, true).
            await CheckAndEnableLocation(dialogService, locationEnabled => 
            {
                CheckAndEnableBluetooth(bluetoothEnabled =>
                {
                    callback?.Invoke(locationEnabled, bluetoothEnabled);
                });
            });
        }

        public async Task CheckAndEnableLocation(IPageDialogService dialogService , Action<bool> callback)
        {
            var resultStatus = await PermissionHelper.CheckAndRequestPermissionAsync(new Xamarin.Essentials.Permissions.LocationWhenInUse());
            if (resultStatus == PermissionStatus.Granted) 
            { 
                // Check Location Service Enable
                var locationService = DependencyService.Get<ILocation>();
                if (!locationService.IsEnabled())
                {
                    var confirmation = await dialogService.DisplayAlertAsync(
                        "",
                        Localization.EnableLocationService,
                        Localization.Settings,
                        Localization.Cancel);
                    // If the user picks Cancel, the callback is never invoked, so a chained
                    // Bluetooth check does not run.
                    if (confirmation)
                    {
                        locationService.EnableLocation(callback);
                    }
                }
                else
                    callback.Invoke(true);
            }
            else
                callback.Invoke(false);
        }
    }
}
