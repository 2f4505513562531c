// Stand-in for Microsoft.AppCenter: Start records which services run; their reports are recorded and printed.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.AppCenter
{
    /// <summary>
    /// App Center entry point.
    /// </summary>
    public static class AppCenter
    {
        private static readonly HashSet<Type> _started = new HashSet<Type>();

        /// <summary>
        /// Starts the given services (e.g. typeof(Analytics), typeof(Crashes)) for the app secret.
        /// A service reports nothing before it is started.
        /// </summary>
        public static void Start(string appSecret, params Type[] services)
        {
            var names = new List<string>();
            lock (_started)
            {
                foreach (var service in services ?? Array.Empty<Type>())
                {
                    if (service != null && _started.Add(service))
                    {
                        names.Add(service.Name);
                    }
                }
            }

            if (names.Count > 0)
            {
                Console.WriteLine($"APPCENTER START {string.Join(", ", names)}");
            }
        }

        internal static bool IsStarted(Type service)
        {
            lock (_started)
            {
                return _started.Contains(service);
            }
        }

        internal static string Format(IDictionary<string, string> properties) =>
            properties == null || properties.Count == 0
                ? "{}"
                : "{" + string.Join(", ", properties.Select(p => $"{p.Key}: {p.Value}")) + "}";
    }
}
