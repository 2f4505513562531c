using System;

namespace Zalrevel.ZalsaNex.XamarinQcpr.Components.Common.Logging
{
    /// <summary>
    /// Writes the components' errors to the console; nothing is thrown.
    /// </summary>
    public static class Logging
    {
        public static void Error(string source, string message, string method = null)
        {
            var where = method == null ? source : $"{source}.{method}";
            Console.WriteLine($"[Error] {where}: {message}");
        }
    }
}
