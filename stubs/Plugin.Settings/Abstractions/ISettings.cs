// Stand-in for Plugin.Settings (Xam.Plugins.Settings): the ISettings contract with the typed overloads the app calls.
using System;

namespace Plugin.Settings.Abstractions
{
    /// <summary>
    /// Persistent key/value settings.
    /// </summary>
    public interface ISettings
    {
        /// <summary>
        /// The string stored under the key, or <paramref name="defaultValue"/> when there is none.
        /// </summary>
        string GetValueOrDefault(string key, string defaultValue);

        /// <summary>
        /// The bool stored under the key, or <paramref name="defaultValue"/> when there is none.
        /// </summary>
        bool GetValueOrDefault(string key, bool defaultValue);

        /// <summary>
        /// The int stored under the key, or <paramref name="defaultValue"/> when there is none.
        /// </summary>
        int GetValueOrDefault(string key, int defaultValue);

        /// <summary>
        /// The DateTime stored under the key, or <paramref name="defaultValue"/> when there is none.
        /// </summary>
        DateTime GetValueOrDefault(string key, DateTime defaultValue);

        /// <summary>
        /// Stores the string under the key; true when the stored value changed.
        /// </summary>
        bool AddOrUpdateValue(string key, string value);

        /// <summary>
        /// Stores the bool under the key; true when the stored value changed.
        /// </summary>
        bool AddOrUpdateValue(string key, bool value);

        /// <summary>
        /// Stores the int under the key; true when the stored value changed.
        /// </summary>
        bool AddOrUpdateValue(string key, int value);

        /// <summary>
        /// Stores the DateTime under the key; true when the stored value changed.
        /// </summary>
        bool AddOrUpdateValue(string key, DateTime value);

        /// <summary>
        /// Removes every setting.
        /// </summary>
        void Clear();
    }
}
