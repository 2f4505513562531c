// Stand-in for Zalrevel.PCL.Common.Helpers.Log: the app's logger, writing one line per entry to the phone's log.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Zalrevel.PCL.Common.Helpers
{
    /// <summary>
    /// Static logger. Each entry is one line "LEVEL [tag] message" written to <see cref="Output"/>.
    /// Logging never throws.
    /// </summary>
    public static class Log
    {
        private static readonly object _lock = new object();

        /// <summary>
        /// An empty property set, for callers that have no properties to add.
        /// </summary>
        public static Dictionary<string, string> NoneDictionary => new Dictionary<string, string>();

        /// <summary>
        /// Set by the phone host: where log lines go (default standard error; null drops them).
        /// </summary>
        public static TextWriter Output { get; set; } = Console.Error;

        /// <summary>
        /// Logs a debug message, optionally with a tag naming where it comes from.
        /// </summary>
        public static void Debug(string message, string tag = null) => Write("DEBUG", tag, message);

        /// <summary>
        /// Logs an exception at debug level.
        /// </summary>
        public static void Debug(Exception exception) => Write("DEBUG", null, Describe(exception));

        /// <summary>
        /// Logs a debug message with the exception that caused it.
        /// </summary>
        public static void Debug(string message, Exception exception) => Write("DEBUG", null, $"{message}: {Describe(exception)}");

        /// <summary>
        /// Logs an informational message with optional properties and tag.
        /// </summary>
        public static void Info(string message, Dictionary<string, string> properties = null, string tag = null) =>
            Write("INFO", tag, message + Describe(properties));

        /// <summary>
        /// Logs an error with its exception (may be null), an error code and optional properties.
        /// </summary>
        public static void Error(string message, Exception exception, string errorCode, Dictionary<string, string> properties = null) =>
            Write("ERROR", errorCode, (exception == null ? message : $"{message}: {Describe(exception)}") + Describe(properties));

        /// <summary>
        /// Watches a task that nobody awaits and logs an error with the code when it fails.
        /// </summary>
        public static void LogIfFailed(Task task, string message, string errorCode)
        {
            task?.ContinueWith(
                t => Error(message, t.Exception?.InnerExceptions.Count == 1 ? t.Exception.InnerException : t.Exception, errorCode),
                TaskContinuationOptions.OnlyOnFaulted);
        }

        private static string Describe(Exception exception) =>
            exception == null ? "(no exception)" : $"{exception.GetType().Name}: {exception.Message}";

        private static string Describe(Dictionary<string, string> properties) =>
            properties == null || properties.Count == 0
                ? string.Empty
                : " {" + string.Join(", ", properties.Select(p => $"{p.Key}: {p.Value}")) + "}";

        private static void Write(string level, string tag, string message)
        {
            try
            {
                var output = Output;
                if (output == null)
                {
                    return;
                }

                var line = tag == null ? $"{level} {message}" : $"{level} [{tag}] {message}";
                lock (_lock)
                {
                    output.WriteLine(line);
                    output.Flush();
                }
            }
            catch (Exception)
            {
                // Logging never breaks the app.
            }
        }
    }
}
