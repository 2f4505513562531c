// Stand-in for Plugin.Settings (Xam.Plugins.Settings): the phone's settings store, a JSON file.
using System;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings
{
    /// <summary>
    /// Settings kept in <c>settings.json</c> in the folder named by the environment variable
    /// QCPR_SETTINGS_DIR, else in LocalApplicationData/QCPRClassroom. The folder is looked up on
    /// every call, so the phone host and tests can point a run at a folder of its own.
    /// </summary>
    public class JsonFileSettings : ISettings
    {
        /// <summary>
        /// The environment variable that names the settings folder.
        /// </summary>
        public const string FolderVariable = "QCPR_SETTINGS_DIR";

        private readonly object _lock = new object();
        private string _loadedPath;
        private JObject _values;

        /// <summary>
        /// The settings file now in use.
        /// </summary>
        public static string FilePath
        {
            get
            {
                var folder = Environment.GetEnvironmentVariable(FolderVariable);
                if (string.IsNullOrEmpty(folder))
                {
                    folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "QCPRClassroom");
                }

                return Path.Combine(folder, "settings.json");
            }
        }

        /// <inheritdoc />
        public string GetValueOrDefault(string key, string defaultValue) => Get(key, defaultValue);

        /// <inheritdoc />
        public bool GetValueOrDefault(string key, bool defaultValue) => Get(key, defaultValue);

        /// <inheritdoc />
        public int GetValueOrDefault(string key, int defaultValue) => Get(key, defaultValue);

        /// <inheritdoc />
        public DateTime GetValueOrDefault(string key, DateTime defaultValue)
        {
            var text = Get<string>(key, null);
            return DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out var value) ? value : defaultValue;
        }

        /// <inheritdoc />
        public bool AddOrUpdateValue(string key, string value) => Set(key, value == null ? JValue.CreateNull() : new JValue(value));

        /// <inheritdoc />
        public bool AddOrUpdateValue(string key, bool value) => Set(key, new JValue(value));

        /// <inheritdoc />
        public bool AddOrUpdateValue(string key, int value) => Set(key, new JValue(value));

        /// <inheritdoc />
        public bool AddOrUpdateValue(string key, DateTime value) => Set(key, new JValue(value.ToString("o", CultureInfo.InvariantCulture)));

        /// <inheritdoc />
        public void Clear()
        {
            lock (_lock)
            {
                Load().RemoveAll();
                Save();
            }
        }

        private T Get<T>(string key, T defaultValue)
        {
            lock (_lock)
            {
                if (!Load().TryGetValue(key, out var token))
                {
                    return defaultValue;
                }

                try
                {
                    return token.ToObject<T>();
                }
                catch (Exception e) when (e is JsonException || e is FormatException || e is InvalidCastException || e is ArgumentException)
                {
                    // A value stored under the key with another type counts as absent.
                    return defaultValue;
                }
            }
        }

        private bool Set(string key, JValue value)
        {
            lock (_lock)
            {
                var values = Load();
                if (values.TryGetValue(key, out var old) && JToken.DeepEquals(old, value))
                {
                    return false;
                }

                values[key] = value;
                Save();
                return true;
            }
        }

        private JObject Load()
        {
            var path = FilePath;
            if (_values == null || path != _loadedPath)
            {
                _loadedPath = path;
                _values = File.Exists(path)
                    ? JsonConvert.DeserializeObject<JObject>(File.ReadAllText(path), SerializerSettings) ?? new JObject()
                    : new JObject();
            }

            return _values;
        }

        private void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(_loadedPath));
            File.WriteAllText(_loadedPath, JsonConvert.SerializeObject(_values, Formatting.Indented, SerializerSettings));
        }

        private static readonly JsonSerializerSettings SerializerSettings = new JsonSerializerSettings
        {
            // Dates are stored as round-trip strings and parsed only when read as DateTime.
            DateParseHandling = DateParseHandling.None
        };
    }
}
