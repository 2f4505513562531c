/*
 * Smooths a stream of frequency estimates, one per call. filterPeaks keeps showing the previous
 * value when a sudden jump breaks a steady pattern, and only accepts the jump once it persists.
 * filterAdaptive averages the newest stored value with close neighbours, and checkIfStableLowRate
 * can lock onto a steady rate in the 30 to 70 range. All three share lastTenFrequencies, a rolling
 * record of at most ten values: filterPeaks appends to it on every call, and the other two read or
 * rewrite it. A FrequencyResult carries either one value to show or an array of values that
 * replaces recent history.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace QCPRClassroom.CameraAlgorithm
{
    public class AdaptiveFilter
    {
        /// <summary>
        /// Holds either one value (IsSingleFrequency true) or an array (IsSingleFrequency false);
        /// readers pick the field by checking that flag.
        /// </summary>
        public class FrequencyResult
        {
            public bool IsSingleFrequency { get; set; }

            public int SingleFrequency { get; set; }

            public int[] HistoricalFrequencies { get; set; }

            public FrequencyResult()
            {

            }

            public FrequencyResult(int frequency)
            {
                this.IsSingleFrequency = true;
                this.SingleFrequency = frequency;
            }

            public FrequencyResult(int[] frequencyHistory)
            {
                this.IsSingleFrequency = false;
                this.HistoricalFrequencies = frequencyHistory;
            }

            /// <summary>
            /// Switches an existing result to array mode; SingleFrequency keeps whatever it held
            /// before.
            /// </summary>
            public void setHistoricalFrequencies(int[] frequencies)
            {
                this.IsSingleFrequency = false;
                this.HistoricalFrequencies = frequencies;
            }
        }

        /// <summary>
        /// Raw inputs seen since a hold began, in arrival order; on release they are emitted
        /// together with the releasing value.
        /// </summary>
        List<int> holdingFrequencies;
        /// <summary>
        /// The three most recent accepted display values, newest first, plus the count of inputs
        /// held in the current hold; -5 to -3 in these fields act as warm-up markers, not
        /// frequencies.
        /// </summary>
        int lastDisplayFrequency, secondLastDisplayFrequency, thirdLastDisplatFrequency, holdingFrequencyNumber;
        bool isHolding;
        List<int> lastTenFrequencies;

        List<int> adaptiveFilteringHistory;

        /// <summary>
        /// Set once every one of ten stored values lies within 15 of a rate between 30 and 70;
        /// while set, close inputs are forced to single values.
        /// </summary>
        bool isTrustingLowFrequency = false;

        public AdaptiveFilter()
        {
            this.holdingFrequencies = new List<int>();
            // -5 marks that no input has been seen yet; filterPeaks steps it through -4 and -3
            // over the first calls.
            this.lastDisplayFrequency = -5;
            this.secondLastDisplayFrequency = -5;
            this.thirdLastDisplatFrequency = -5;
            this.holdingFrequencyNumber = 0;
            this.isHolding = false;
            this.adaptiveFilteringHistory = new List<int>();
            this.lastTenFrequencies = new List<int>();
        }

        /// <summary>
        /// Each call returns one result and appends it to lastTenFrequencies; the first three calls
        /// pass the input straight through while the display history fills. Because the markers -4
        /// and -3 stay in the comparison fields for a few more calls, the jump test normally cannot
        /// fire until three real values have shifted in.
        /// </summary>
        public FrequencyResult filterPeaks(int newFrequency)
        {
            if (this.lastDisplayFrequency == -5) // First time we get a signal
            {
                this.lastDisplayFrequency = -4;
                var currentResult = new FrequencyResult(newFrequency);
                this.addToLastTenFrequencies(currentResult, this.lastTenFrequencies);
                return currentResult;
            }

            else if (this.lastDisplayFrequency == -4) // Second time we get a signal
            {
                this.secondLastDisplayFrequency = this.lastDisplayFrequency;
                this.lastDisplayFrequency = -3;
                var currentResult = new FrequencyResult(newFrequency);
                this.addToLastTenFrequencies(currentResult, this.lastTenFrequencies);
                return currentResult;
            }

            else if (this.lastDisplayFrequency == -3) // Third time we get a signal
            {
                this.thirdLastDisplatFrequency = this.secondLastDisplayFrequency;
                this.secondLastDisplayFrequency = this.lastDisplayFrequency;
                // From here on lastDisplayFrequency holds a real value, so the -3 branch never
                // runs again.
                this.lastDisplayFrequency = newFrequency;
                var currentResult = new FrequencyResult(newFrequency);
                this.addToLastTenFrequencies(currentResult, this.lastTenFrequencies);
                return currentResult;
            }

            // If this frequency breaks with pervious pattern
            else if (!this.isHolding && Math.Abs(this.lastDisplayFrequency - this.secondLastDisplayFrequency) < 15
                && Math.Abs(this.lastDisplayFrequency - this.thirdLastDisplatFrequency) < 20
                && Math.Abs(this.lastDisplayFrequency - newFrequency) > 30
                )

            {
                // Example: last three displays 61, 62, 60 and input 100 gives |61-62|=1<15,
                // |61-60|=1<20 and |61-100|=39>30, so 100 is held and 61 is shown instead.
                this.holdingFrequencies.Add(newFrequency);
                this.holdingFrequencyNumber++;
                this.isHolding = true;
                var currentResult = new FrequencyResult(this.lastDisplayFrequency);
                this.addToLastTenFrequencies(currentResult, this.lastTenFrequencies);
                return currentResult;
            }

            // If holding frequency breaks with pattern 
            else if (this.isHolding && Math.Abs(this.lastDisplayFrequency - newFrequency) > 20 &&
                this.holdingFrequencyNumber < 3)
            {
                // Still far from the shown value but held fewer than three times: keep holding and
                // keep showing the old value.
                holdingFrequencies.Add(newFrequency);

                this.holdingFrequencyNumber++;
                var currentResult = new FrequencyResult(this.lastDisplayFrequency);
                this.addToLastTenFrequencies(currentResult, this.lastTenFrequencies);
                return currentResult;
            }

            // If holding values have persisted for long enough
            else if (this.isHolding && Math.Abs(this.lastDisplayFrequency - newFrequency) > 20 &&
                this.holdingFrequencyNumber >= 3)
            {
                // The jump has now appeared on four consecutive inputs (the first held one plus
                // three more), so it is accepted. Continuing the example: inputs 98, 99, 101
                // return 61, 61, then the array [100, 98, 99, 101].
                this.isHolding = false;
                this.holdingFrequencies.Add(newFrequency);
                int[] historicalFrequencies = holdingFrequencies.ToArray();
                // The array is copied out before clearing, so the result does not share the list
                // that is reused for the next hold.
                holdingFrequencies.Clear();
                var currentResult = new FrequencyResult(historicalFrequencies);
                this.addToLastTenFrequencies(currentResult, this.lastTenFrequencies);
                this.thirdLastDisplatFrequency = this.secondLastDisplayFrequency;
                this.secondLastDisplayFrequency = this.lastDisplayFrequency;
                this.lastDisplayFrequency = newFrequency;
                this.holdingFrequencyNumber = 0;
                return currentResult;
            }

            // Otherwise just let the input pass through
            else
            {
                // Reached when the input is within 20 of the shown value during a hold, or when no
                // jump is detected; any partial hold is discarded and the input becomes the new
                // display value.
                this.holdingFrequencies.Clear();
                this.isHolding = false;
                this.thirdLastDisplatFrequency = this.secondLastDisplayFrequency;
                this.secondLastDisplayFrequency = this.lastDisplayFrequency;
                this.lastDisplayFrequency = newFrequency;
                this.holdingFrequencyNumber = 0;
                var currentResult = new FrequencyResult(newFrequency);
                this.addToLastTenFrequencies(currentResult, this.lastTenFrequencies);
                return currentResult;
            }
        }

        /// <summary>
        /// A single value is appended. For an array, the last element is appended and earlier
        /// elements overwrite the entries just before it, newest first. Those entries are the
        /// repeated values shown during the hold, so history is rewritten to what was really
        /// measured. Example: [.., 61, 61, 61] plus [100, 98, 99, 101] becomes [.., 100, 98, 99,
        /// 101].
        /// </summary>
        private void addToLastTenFrequencies(FrequencyResult result, List<int> listToUse)
        {
            if (result.IsSingleFrequency)
            {
                listToUse.Add(result.SingleFrequency);
            }
            else
            {
                // Offset 2 targets the entry just before the value appended for the array's last
                // element; it grows by one for each earlier element.
                int currentOffset = 2;
                for (int i = result.HistoricalFrequencies.Length - 1; i >= 0; i--)
                {
                    if (i == result.HistoricalFrequencies.Length - 1)
                    {
                        listToUse.Add(result.HistoricalFrequencies[result.HistoricalFrequencies.Length - 1]);
                    }
                    else
                    {
                        // Only when index i is larger than the current count is the element put at
                        // the front instead of overwriting.
                        if ((listToUse.Count - i) < 0)
                        {
                            listToUse.Insert(0, result.HistoricalFrequencies[i]);
                        }
                        else
                        {
                            listToUse[listToUse.Count() - currentOffset] = result.HistoricalFrequencies[i];
                            currentOffset++;
                        }
                    }
                }
            }

            // Trimming from the front keeps the newest ten values.
            while (listToUse.Count() > 10)
            {
                listToUse.RemoveAt(0);
            }
        }

        /// <summary>
        /// Replaces the newest stored value with a weighted mean of it and up to three
        /// predecessors. Only predecessors within 10 of it are used, checked in order, so a far
        /// second value stops the averaging. It changes only the stored history, not any result
        /// already returned.
        /// </summary>
        public void filterAdaptive()
        {
            // At least five stored values are needed before smoothing, although only the newest
            // four are read.
            if (this.lastTenFrequencies.Count() < 5)
            {
                return;
            }

            int count = this.lastTenFrequencies.Count();

            int newFreq = this.lastTenFrequencies[count - 1];
            int secondFreq = this.lastTenFrequencies[count - 2];
            int thirdFreq = this.lastTenFrequencies[count - 3];
            int fourthFreq = this.lastTenFrequencies[count - 4];

            int filteredFreq;
            if (Math.Abs(secondFreq - newFreq) < 10 && Math.Abs(thirdFreq - newFreq) < 10 &&
                Math.Abs(fourthFreq - newFreq) < 10)
            {
                // Example: fourth to newest 60, 62, 58, 61 are all within 10 of 61, so
                // (60+62+58+61)*0.25 = 60.25, truncated to 60.
                filteredFreq = (int)((double)newFreq * 0.25 + (double)secondFreq * 0.25 + (double)thirdFreq * 0.25 + (double)fourthFreq * 0.25);
            }
            else if (Math.Abs(secondFreq - newFreq) < 10 && Math.Abs(thirdFreq - newFreq) < 10)
            {
                filteredFreq = (int)((double)newFreq * 0.34 + (double)secondFreq * 0.33 + (double)thirdFreq * 0.33);
            }
            else if (Math.Abs(secondFreq - newFreq) < 10)
            {
                filteredFreq = (int)((double)newFreq * 0.5 + (double)secondFreq * 0.5);
            }
            else
            {
                filteredFreq = newFreq;
            }

            // Overwrites the newest entry in place, so later filterPeaks and checkIfStableLowRate
            // calls compare against the smoothed value.
            this.lastTenFrequencies[this.lastTenFrequencies.Count() - 1] = filteredFreq;
        }

        /// <summary>
        /// Takes the value to check from the result (the last array element for an array result)
        /// and may rewrite the result. While locked, inputs within 15 of the newest stored value
        /// are turned into single values, and anything else ends the lock. Outside a lock, a rate
        /// in 30 to 70 with all ten stored values within 15 of it starts a lock, and the ten values
        /// are returned as an array. The shared GlobalIsTrustingLowFrequency flag is updated on
        /// every return path.
        /// </summary>
        public FrequencyResult checkIfStableLowRate(FrequencyResult input)
        {
            // Not trusting input list, so are we stable upon it?
            int displayFrequency = input.IsSingleFrequency ? input.SingleFrequency : input.HistoricalFrequencies[input.HistoricalFrequencies.Length - 1];
            if (isTrustingLowFrequency)
            {
                // Compares against the newest stored value, which filterAdaptive may already have
                // smoothed.
                if (Math.Abs(this.lastTenFrequencies[this.lastTenFrequencies.Count() - 1] - displayFrequency) < 15)
                {
                    input.IsSingleFrequency = true;
                    input.SingleFrequency = displayFrequency;
                    // The lock survives a kept rate up to 80, wider than the 70 upper bound needed
                    // to enter it.
                    if (displayFrequency > 80 || displayFrequency < 30)
                    {
                        isTrustingLowFrequency = false;
                    }
                }
                else
                {
                    isTrustingLowFrequency = false;
                }
            }

            // Rates outside 30..70 leave here, after the shared flag is updated.
            if (displayFrequency > 70 || displayFrequency < 30)
            {
                GlobalVariables.GlobalIsTrustingLowFrequency = isTrustingLowFrequency;
                return input;
            }

            // Count stays 0 while locked, so an active lock never re-emits the ten-value array.
            int count = 0;
            if (!isTrustingLowFrequency)
            {
                for (int i = 0; i < this.lastTenFrequencies.Count(); i++)
                {
                    if (Math.Abs(this.lastTenFrequencies[i] - displayFrequency) < 15)
                    {
                        count++;
                    }
                }
            }

            // Ten matches can only occur when the list is full and every entry is within 15 of the
            // checked value.
            if (count == 10)
            {
                input.setHistoricalFrequencies(this.lastTenFrequencies.ToArray());
                isTrustingLowFrequency = true;
                input.IsSingleFrequency = false;
            }

            GlobalVariables.GlobalIsTrustingLowFrequency = isTrustingLowFrequency;
            return input;
        }
    }
}
