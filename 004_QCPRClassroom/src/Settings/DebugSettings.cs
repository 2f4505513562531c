/*
 * Debug switches. RunSimulator is saved in the settings plugin and defaults to false, while
 * IsDebugMode lives only in memory and resets on each launch.
 */
using Plugin.Settings.Abstractions;

namespace QCPRClassroom.Settings
{
    public static class DebugSettings
    {
        private static ISettings AppSettings => Plugin.Settings.CrossSettings.Current;

        public static bool RunSimulator
        {
            get => AppSettings.GetValueOrDefault(nameof(RunSimulator), false);
            set => AppSettings.AddOrUpdateValue(nameof(RunSimulator), value);
        }

        public static bool IsDebugMode { get; set; }
    }
}
