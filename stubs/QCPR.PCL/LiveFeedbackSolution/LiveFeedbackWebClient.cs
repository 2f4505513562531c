// Stand-in for QCPR.PCL.LiveFeedbackSolution.LiveFeedbackWebClient: the live-feedback service, recorded and printed here.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace QCPR.PCL.LiveFeedbackSolution
{
    /// <summary>
    /// Client of the live-feedback service. No such service runs here: each call is printed
    /// ("LIVEFEEDBACK ...") and kept in <see cref="Sent"/> for the phone host.
    /// </summary>
    public class LiveFeedbackWebClient
    {
        private static readonly List<string> _sent = new List<string>();

        /// <summary>
        /// What was sent to the service, oldest first (a copy).
        /// </summary>
        public static IReadOnlyList<string> Sent
        {
            get
            {
                lock (_sent)
                {
                    return _sent.ToArray();
                }
            }
        }

        internal Task CreateClassAsync(string sessionId, int start, int count) =>
            Record($"CLASS {sessionId} manikins {start} {count}");

        internal Task SendFeedbackAsync(string sessionId, IEnumerable<KeyValuePair<int, string>> hints) =>
            Record($"FEEDBACK {sessionId} " + string.Join(", ", hints.Select(h => $"{h.Key}={h.Value}")));

        private static Task Record(string line)
        {
            lock (_sent)
            {
                _sent.Add(line);
            }

            Console.WriteLine("LIVEFEEDBACK " + line);
            return Task.CompletedTask;
        }
    }
}
