// Stand-in for Plugin.Settings (Xam.Plugins.Settings): CrossSettings.Current, kept in a JSON file in the phone's app-data folder.
using Plugin.Settings.Abstractions;

namespace Plugin.Settings
{
    /// <summary>
    /// Entry point to the app's settings.
    /// </summary>
    public static class CrossSettings
    {
        /// <summary>
        /// The settings of this app, persisted in <c>settings.json</c> (see <see cref="JsonFileSettings"/>).
        /// </summary>
        public static ISettings Current { get; } = new JsonFileSettings();
    }
}
