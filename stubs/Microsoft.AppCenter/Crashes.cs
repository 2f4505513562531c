// Stand-in for Microsoft.AppCenter.Crashes: handled errors are recorded in Errors and printed as "APPCENTER ERROR type: message".
using System;
using System.Collections.Generic;

namespace Microsoft.AppCenter.Crashes
{
    /// <summary>
    /// App Center Crashes.
    /// </summary>
    public static class Crashes
    {
        private static readonly List<Exception> _errors = new List<Exception>();

        /// <summary>
        /// The errors tracked since Crashes was started, oldest first (a copy; read by the phone host).
        /// </summary>
        public static IReadOnlyList<Exception> Errors
        {
            get
            {
                lock (_errors)
                {
                    return _errors.ToArray();
                }
            }
        }

        /// <summary>
        /// Reports a handled exception. Never throws; ignored before Crashes is started.
        /// </summary>
        public static void TrackError(Exception exception)
        {
            try
            {
                if (exception == null || !AppCenter.IsStarted(typeof(Crashes)))
                {
                    return;
                }

                lock (_errors)
                {
                    _errors.Add(exception);
                }

                Console.WriteLine($"APPCENTER ERROR {exception.GetType().FullName}: {exception.Message}");
            }
            catch (Exception)
            {
                // Telemetry never breaks the app.
            }
        }
    }
}
