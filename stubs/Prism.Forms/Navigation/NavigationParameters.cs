// Stand-in for Prism.Forms: the key/value parameters handed along a navigation.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Prism.Navigation
{
    /// <summary>Parameters delivered to the pages of a navigation.</summary>
    public interface INavigationParameters
    {
        /// <summary>Gets the value stored under <paramref name="key" />, or null when there is none.</summary>
        object this[string key] { get; }

        /// <summary>Gets the value under <paramref name="key" /> as <typeparamref name="T" />, or the default when there is none.</summary>
        T GetValue<T>(string key);
    }

    /// <summary>Parameters delivered to the pages of a navigation.</summary>
    public class NavigationParameters : INavigationParameters, IEnumerable<KeyValuePair<string, object>>
    {
        private readonly Dictionary<string, object> _entries = new Dictionary<string, object>();

        /// <summary>How the receiving page was reached; set by the navigation service on its own copy.</summary>
        internal NavigationMode Mode { get; private set; } = NavigationMode.New;

        /// <inheritdoc />
        public object this[string key] => _entries.TryGetValue(key, out var value) ? value : null;

        /// <summary>Adds a value under <paramref name="key" />.</summary>
        public void Add(string key, object value) => _entries.Add(key, value);

        /// <inheritdoc />
        public T GetValue<T>(string key)
        {
            if (!_entries.TryGetValue(key, out var value) || value == null)
            {
                return default;
            }

            if (value is T typed)
            {
                return typed;
            }

            var target = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            return target.IsEnum
                ? (T)Enum.Parse(target, value.ToString())
                : (T)Convert.ChangeType(value, target);
        }

        /// <inheritdoc />
        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => _entries.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>A copy of <paramref name="parameters" /> (none when null) that tells the receiver <paramref name="mode" />.</summary>
        internal static NavigationParameters For(INavigationParameters parameters, NavigationMode mode)
        {
            var copy = new NavigationParameters { Mode = mode };
            if (parameters is NavigationParameters given)
            {
                foreach (var entry in given._entries)
                {
                    copy._entries.Add(entry.Key, entry.Value);
                }
            }

            return copy;
        }
    }

    /// <summary>Reads how the receiving page was reached.</summary>
    public static class NavigationParametersExtensions
    {
        /// <summary>Gets <see cref="NavigationMode.New" /> for forward navigation and <see cref="NavigationMode.Back" /> when going back.</summary>
        public static NavigationMode GetNavigationMode(this INavigationParameters parameters)
            => (parameters as NavigationParameters)?.Mode ?? NavigationMode.New;
    }
}
