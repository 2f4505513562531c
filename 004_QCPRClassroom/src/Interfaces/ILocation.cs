/*
 * Reports whether location is enabled and enables it, passing the outcome to a callback.
 */
using System;
using Xamarin.Forms.Internals;

namespace QCPRClassroom.Interfaces
{
    [Preserve(AllMembers = true)]
    public interface ILocation
    {
        bool IsEnabled();

        void EnableLocation(Action<bool> callback);
    }
}
