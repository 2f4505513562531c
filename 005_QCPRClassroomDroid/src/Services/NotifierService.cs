using System;
using Xamarin.Essentials;
using QCPRClassroom.Interfaces;
using QCPRClassroom.Droid.Services;

[assembly: Xamarin.Forms.Dependency(typeof(NotifierService))]
[assembly: Android.App.UsesPermission(Android.Manifest.Permission.Vibrate)]

namespace QCPRClassroom.Droid.Services
{
    /// <summary>
    /// Notify vibrates briefly; Confirmed and Dispose do nothing, so confirming or disposing has no effect.
    /// </summary>
    public class NotifierService : INotifier, IDisposable
    {
        public void Notify()
        {
            Vibration.Vibrate(TimeSpan.FromMilliseconds(200));
        }

        public void Confirmed()
        {
            
        }

        public void Dispose()
        {
            
        }
    }
}
