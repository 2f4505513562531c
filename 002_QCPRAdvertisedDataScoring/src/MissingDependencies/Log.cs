using System;
using System.Collections.Generic;
using System.Linq;

namespace QCPR.AdvertisedData.Scoring.MissingDependencies
{
    /// <summary>
    /// Console log of the data collection. Debug and info lines are written only while their flag
    /// is set (DataManager sets both from ScoringConfig.ShowDataCollectionInfoInConsole); errors are
    /// always written.
    /// </summary>
    internal static class Log
    {
        public static bool ShowDebug { get; set; }

        public static bool ShowInfo { get; set; }

        public static void Debug(string message)
        {
            if (ShowDebug) Console.WriteLine($"[Debug] {message}");
        }

        public static void Info(string message)
        {
            if (ShowInfo) Console.WriteLine($"[Info] {message}");
        }

        /// <summary>
        /// Writes the code, the message, the exception and any properties as one entry on standard error.
        /// </summary>
        public static void Error(string message, Exception exception, string code, Dictionary<string, string> properties = null)
        {
            var details = properties == null ? "" : string.Concat(properties.Select(p => $"{Environment.NewLine}  {p.Key}: {p.Value}"));
            Console.Error.WriteLine($"[Error {code}] {message}: {exception?.Message}{details}");
        }
    }
}
