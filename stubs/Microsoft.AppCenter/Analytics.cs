// Stand-in for Microsoft.AppCenter.Analytics: events are recorded in Events and printed as "APPCENTER EVENT name {props}".
using System;
using System.Collections.Generic;

namespace Microsoft.AppCenter.Analytics
{
    /// <summary>
    /// App Center Analytics.
    /// </summary>
    public static class Analytics
    {
        private static readonly List<KeyValuePair<string, IDictionary<string, string>>> _events = new List<KeyValuePair<string, IDictionary<string, string>>>();

        /// <summary>
        /// The events tracked since Analytics was started, oldest first (a copy; read by the phone host).
        /// </summary>
        public static IReadOnlyList<KeyValuePair<string, IDictionary<string, string>>> Events
        {
            get
            {
                lock (_events)
                {
                    return _events.ToArray();
                }
            }
        }

        /// <summary>
        /// Tracks an event with optional properties. Never throws; ignored before Analytics is started.
        /// </summary>
        public static void TrackEvent(string name, IDictionary<string, string> properties = null)
        {
            try
            {
                if (!AppCenter.IsStarted(typeof(Analytics)))
                {
                    return;
                }

                var copy = properties == null ? null : new Dictionary<string, string>(properties);
                lock (_events)
                {
                    _events.Add(new KeyValuePair<string, IDictionary<string, string>>(name, copy));
                }

                Console.WriteLine($"APPCENTER EVENT {name} {AppCenter.Format(copy)}");
            }
            catch (Exception)
            {
                // Telemetry never breaks the app.
            }
        }
    }
}
