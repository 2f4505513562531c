// Stand-in for Xamarin.Essentials MainThread: hands on to the Xamarin.Forms UI thread of the phone host.
using System;
using Xamarin.Forms;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Runs code on the UI thread.
    /// </summary>
    public static class MainThread
    {
        /// <summary>
        /// Runs the action at once when called on the UI thread, else queues it there.
        /// </summary>
        public static void BeginInvokeOnMainThread(Action action)
        {
            if (Device.IsInvokeRequired)
            {
                Device.BeginInvokeOnMainThread(action);
            }
            else
            {
                action();
            }
        }
    }
}
