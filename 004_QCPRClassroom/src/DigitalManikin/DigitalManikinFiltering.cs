/*
 * Turns compression rate samples into batches of Compression records for one session. Each
 * filterAndSubmitAsync call feeds a rate into AdaptiveFilter and takes either a single-frequency
 * or a historical result from it. Low or unstable rates are blanked to -1, the latest rate is
 * published to GlobalVariables.CompressionRate, and the batch is appended to allCompressions.
 * Sequence numbers rise across all batches, so record order follows call order.
 */
using QCPRClassroom.CameraAlgorithm;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace QCPRClassroom.DigitalManikin
{
    public class DigitalManikinFiltering
    {
        private AdaptiveFilter _adaptiveFilter;
        private DateTime _start;
        /// <summary>
        /// Starts at zero, rises once per created Compression and is never reset for this instance.
        /// </summary>
        private int _sequenceNumber;
        public int currentSessionId { get; private set; }
        /// <summary>
        /// Holds one inner list per filterAndSubmitAsync call and grows for the lifetime of the
        /// object.
        /// </summary>
        public List<List<Compression>> allCompressions;

        public DigitalManikinFiltering(int sessionId)
        {
            allCompressions = new List<List<Compression>>();
            _adaptiveFilter = new AdaptiveFilter();
            _start = DateTime.UtcNow;
            currentSessionId = sessionId;
        }

        internal async Task filterAndSubmitAsync(int rate, int milliSecondsElapsed)
        {
            try
            {
                // filterPeaks, filterAdaptive and checkIfStableLowRate run in this order on the
                // same filter state, and only the result returned by checkIfStableLowRate is acted
                // on.
                AdaptiveFilter.FrequencyResult frequencyResult = _adaptiveFilter.filterPeaks(rate);
                _adaptiveFilter.filterAdaptive();

                AdaptiveFilter.FrequencyResult checkedFR = _adaptiveFilter.checkIfStableLowRate(frequencyResult);

                if (!checkedFR.IsSingleFrequency
                    && checkedFR.HistoricalFrequencies.Length < 10) //This is to filter out unstable low compression rate that does not meet 10 valid compressions
                {
                    for (int i = 0; i < checkedFR.HistoricalFrequencies.Length; i++)
                    {
                        // Entries are changed in place. For example, a history of [55, 72, 58]
                        // becomes [-1, 72, -1].
                        if (checkedFR.HistoricalFrequencies[i] < 60)
                            checkedFR.HistoricalFrequencies[i] = -1;
                    }
                }

                List<Compression> compressions = new List<Compression>();
                if (checkedFR.IsSingleFrequency)
                {
                    // Unless low rates are trusted, a single rate from 1 to 69 becomes -1. Zero
                    // and negative values pass through unchanged.
                    if (!GlobalVariables.GlobalIsTrustingLowFrequency && checkedFR.SingleFrequency < 70 && checkedFR.SingleFrequency > 0)
                    {
                        checkedFR.SingleFrequency = -1;
                    }

                    compressions.Add(CreateCompression(checkedFR.SingleFrequency, milliSecondsElapsed));

                    GlobalVariables.CompressionRate = checkedFR.SingleFrequency;
                }
                else
                {
                    // The last historical entry is taken as the current rate. An empty history
                    // throws here and ends in the catch below.
                    GlobalVariables.CompressionRate = checkedFR.HistoricalFrequencies[checkedFR.HistoricalFrequencies.Length - 1];
                    for (int i = 0; i < checkedFR.HistoricalFrequencies.Length; i++)
                    {
                        compressions.Add(CreateCompression((short) checkedFR.HistoricalFrequencies[i], milliSecondsElapsed));
                    }
                }

                allCompressions.Add(compressions);
            }
            catch (Exception e)
            {
                // Exceptions are logged rather than rethrown, so the caller never sees a failure.
                Zalrevel.PCL.Common.Helpers.Log.Error("Failed while filtering and submitting compressions.", e, "CAMFS1");
            }
        }

        /// <summary>
        /// Post-increment gives this record the current sequence number and advances it for the
        /// next one. The final flag comes from GlobalVariables.GlobalScepticalFrequency at creation
        /// time.
        /// </summary>
        private Compression CreateCompression(int singleFrequency, int milliSecondsElapsed)
        {
            return new Compression(
                                   (short) singleFrequency,
                                   currentSessionId,
                                   _sequenceNumber++,
                                   milliSecondsElapsed,
                                   GlobalVariables.GlobalScepticalFrequency == false);
        }
    }
}
