// Stand-in for Xamarin.Essentials Preferences: key/values kept in preferences.json beside the settings file.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace Xamarin.Essentials
{
    /// <summary>
    /// The app's preferences, persisted in <c>preferences.json</c> in the folder named by the
    /// environment variable QCPR_SETTINGS_DIR, else LocalApplicationData/QCPRClassroom (the folder
    /// of the app's settings file).
    /// </summary>
    public static class Preferences
    {
        private static readonly object _lock = new object();

        /// <summary>
        /// Stores a value under a key; null removes the key.
        /// </summary>
        public static void Set(string key, string value)
        {
            lock (_lock)
            {
                var path = FilePath();
                var values = File.Exists(path)
                    ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path)) ?? new Dictionary<string, string>()
                    : new Dictionary<string, string>();
                if (value == null)
                {
                    values.Remove(key);
                }
                else
                {
                    values[key] = value;
                }

                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllText(path, JsonConvert.SerializeObject(values, Formatting.Indented));
            }
        }

        private static string FilePath()
        {
            var folder = Environment.GetEnvironmentVariable("QCPR_SETTINGS_DIR");
            if (string.IsNullOrEmpty(folder))
            {
                folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "QCPRClassroom");
            }

            return Path.Combine(folder, "preferences.json");
        }
    }
}
