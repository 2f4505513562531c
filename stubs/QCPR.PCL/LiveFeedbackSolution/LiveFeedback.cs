// Stand-in for QCPR.PCL.LiveFeedbackSolution.LiveFeedback: one live-feedback class and the hints sent to it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace QCPR.PCL.LiveFeedbackSolution
{
    /// <summary>
    /// A live-feedback class for a range of manikin numbers: collects the latest hint of each
    /// manikin and sends them to the class through the web client.
    /// </summary>
    public class LiveFeedback
    {
        private readonly LiveFeedbackWebClient _client;
        private readonly SortedDictionary<int, string> _hints = new SortedDictionary<int, string>();

        /// <summary>
        /// Creates the class <paramref name="sessionId"/> for manikins numbered from
        /// <paramref name="start"/> (the <paramref name="count"/> given is passed on as is).
        /// </summary>
        public LiveFeedback(LiveFeedbackWebClient client, string sessionId, int start, int count)
        {
            _client = client ?? throw new ArgumentNullException(nameof(client));
            SessionId = sessionId;
            Start = start;
            Count = count;
        }

        /// <summary>The class code.</summary>
        public string SessionId { get; }

        /// <summary>First manikin number of the class.</summary>
        public int Start { get; }

        /// <summary>The manikin count given at creation.</summary>
        public int Count { get; }

        /// <summary>
        /// Opens the class.
        /// </summary>
        public Task CreateNewClass() => _client.CreateClassAsync(SessionId, Start, Count);

        /// <summary>
        /// Sets the hint shown for a manikin; it is sent by the next <see cref="SendFeedbackToClass"/>.
        /// </summary>
        public void ChangeFeedbackOnManikin<THint>(int manikinNumber, THint hint)
            where THint : struct, Enum
        {
            lock (_hints)
            {
                _hints[manikinNumber] = hint.ToString();
            }
        }

        /// <summary>
        /// Sends the latest hint of every manikin to the class.
        /// </summary>
        public Task SendFeedbackToClass()
        {
            KeyValuePair<int, string>[] hints;
            lock (_hints)
            {
                hints = _hints.ToArray();
            }

            return _client.SendFeedbackAsync(SessionId, hints);
        }
    }
}
