using System;
using QCPRClassroom.Interfaces;
using QCPRClassroom.Droid.Services;

[assembly: Xamarin.Forms.Dependency(typeof(NotifierService))]

namespace QCPRClassroom.Droid.Services
{
    /// <summary>
    /// Both members do nothing, so confirming or disposing has no effect.
    /// </summary>
    public class NotifierService : INotifier, IDisposable
    {
        public void Confirmed()
        {
            
        }

        public void Dispose()
        {
            
        }
    }
}
