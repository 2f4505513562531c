/*
 * Checks whether device location is on and opens the location settings screen so the user can turn
 * it on. The outcome comes back through the current activity's OnServiceResult event, in the same
 * request-code pattern used for enabling Bluetooth.
 */
using Android.Content;
using Android.Locations;
using Android.OS;
using QCPRClassroom.Droid;
using QCPRClassroom.Droid.Services;
using QCPRClassroom.Interfaces;
using System;
using Xamarin.Essentials;

namespace QCPRClassroom.Droid.Services
{
    public class LocationAndroid : ILocation
    {
        public const int LOCATION_REQUEST_CODE = 0x2;

        public void EnableLocation(Action<bool> callback)
        {
            var activity = (IServiceResult)Platform.CurrentActivity;

            EventHandler<ServiceResultArgs> onRequestResult = null;
            onRequestResult = (sender, e) =>
            {
                if (e.RequestCode == LOCATION_REQUEST_CODE)
                {
                    activity.OnServiceResult -= onRequestResult;
                    // The callback gets the location state re-read on return, not the settings
                    // screen's result code.
                    callback?.Invoke(IsEnabled());
                }
            };
            activity.OnServiceResult += onRequestResult;

            var mapIntent = new Intent(Android.Provider.Settings.ActionLocationSourceSettings);
            Platform.CurrentActivity.StartActivityForResult(mapIntent, LOCATION_REQUEST_CODE);
        }

        public bool IsEnabled()
        {
            var locationManager = (LocationManager)Platform.CurrentActivity.GetSystemService(Context.LocationService);
            if (locationManager != null)
            {
                // API 28 and later expose one location switch; older versions count location as on
                // when the network or GPS provider is enabled.
                if ((int)Build.VERSION.SdkInt >= 28)
                {
                    return locationManager.IsLocationEnabled;
                }
                return locationManager.IsProviderEnabled(LocationManager.NetworkProvider)
                    || locationManager.IsProviderEnabled(LocationManager.GpsProvider);
            }
            return false;
        }
    }
}
