// Stand-in for Xamarin.Essentials AppInfo and VersionTracking: the installed app's version, set by the phone host.
using System;
using System.Threading;

namespace Xamarin.Essentials
{
    /// <summary>
    /// The installed app.
    /// </summary>
    public static class AppInfo
    {
        private static int _settingsUIShown;

        /// <summary>
        /// Set by the phone host: the app's version as installed (default "1.0.0").
        /// </summary>
        public static string VersionString { get; set; } = "1.0.0";

        /// <summary>
        /// How often the app opened its page in the phone's settings (read by the phone host).
        /// </summary>
        public static int SettingsUIShown => _settingsUIShown;

        /// <summary>
        /// Opens the app's page in the phone's settings.
        /// </summary>
        public static void ShowSettingsUI()
        {
            Interlocked.Increment(ref _settingsUIShown);
            Console.WriteLine("OPEN SETTINGS UI");
        }
    }

    /// <summary>
    /// Versions of the app seen on this phone.
    /// </summary>
    public static class VersionTracking
    {
        /// <summary>
        /// The version running now.
        /// </summary>
        public static string CurrentVersion => AppInfo.VersionString;
    }
}
