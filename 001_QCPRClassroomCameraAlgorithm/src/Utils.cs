/*
 * Static numeric helpers for signal analysis on plain arrays. The FFT output is turned into bin
 * magnitudes, and a bin peak is refined into a per-minute frequency. A Hanning window can be built
 * and applied sample by sample. There are also peak and prominence searches, range sums and
 * averages, and index lookups. Every method is stateless, and ranges are half-open [start, end)
 * unless noted.
 */
using System;
using System.Collections.Generic;

namespace QCPRClassroom.CameraAlgorithm
{
    public static class Utils
    {
        public static int findIndexOfMax(double[] values, int startPosition, int endPosition)
        {
            // Seeds the maximum with the start element, so startPosition must be a valid index;
            // ties keep the earliest index because the comparison is strict.
            double maxValue = values[startPosition];
            int maxIndex = startPosition;

            // The end is exclusive and clamped to the array length, so an oversized end scans to
            // the last element.
            if (endPosition > values.Length)
            {
                endPosition = values.Length;
            }

            for (int i = 1 + startPosition; i < endPosition; i++)
            {
                if (values[i] > maxValue)
                {
                    maxValue = values[i];
                    maxIndex = i;
                }
            }
            return maxIndex;
        }

        public static double[] frequencyMagnitudeFromFFT(double[] values)
        {
            // Input is interleaved real/imaginary pairs, so each pair yields one magnitude; a
            // length of 8 gives 4 magnitudes.
            var frequencyMagnitudes = new double[values.Length / 2];

            for (int i = 0; i < values.Length; i += 2)
            {
                int j = i / 2;
                // For an odd length such as 7, only 3 slots exist; this stops at i = 6 before
                // reading the missing values[7].
                if (frequencyMagnitudes.Length <= j)
                {
                    break;
                }
                frequencyMagnitudes[j] =
                    Math.Sqrt(values[i] * values[i] + (values[i + 1] * values[i + 1]));
            }

            return frequencyMagnitudes;
        }

        /// <summary>
        /// Linear scan from the front; returns -1 when the value is absent or the array is empty.
        /// </summary>
        public static int firstIndexOf(int[] valuesToSearch, int valueToSearchFor)
        {
            for (int i = 0; i < valuesToSearch.Length; i++)
            {
                if (valuesToSearch[i] == valueToSearchFor)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Same as firstIndexOf but scans from the back, so the highest matching index wins.
        /// </summary>
        public static int lastIndexOf(int[] valuesToSearch, int valueToSearchFor)
        {
            for (int i = valuesToSearch.Length - 1; i >= 0; i--)
            {
                if (valuesToSearch[i] == valueToSearchFor)
                {
                    return i;
                }
            }
            return -1;
        }

        public static double[] hanningWindow(int length)
        {
            var window = new double[length];
            for (int i = 0; i < window.Length; i++)
            {
                // Symmetric window that is zero at both ends and 1 at the centre; a length of 5
                // gives 0, 0.5, 1, 0.5, 0.
                window[i] = 0.5 * (1.0 - Math.Cos(2 * Math.PI * i / (length - 1)));
            }
            return window;
        }

        public static double[] multiplyElementWise(double[] a, double[] b)
        {
            // Result length follows a, so b must be at least as long as a.
            var c = new double[a.Length];
            for (int i = 0; i < a.Length; i++)
            {
                c[i] = a[i] * b[i];
            }
            return c;
        }

        /// <summary>
        /// Modifies the caller's array in place and returns that same array rather than a copy.
        /// </summary>
        public static double[] subtract(double[] values, double toSubtract)
        {
            for (int i = 0; i < values.Length; i++)
            {
                values[i] -= toSubtract;
            }
            return values;
        }

        public static double average(double[] values)
        {
            double total = 0.0;
            for (int i = 0; i < values.Length; i++)
            {
                total += values[i];
            }
            return total / values.Length;
        }

        /// <summary>
        /// Averages the half-open range [from, to), dividing by the element count to - from.
        /// </summary>
        public static double averageFromTo(double[] values, int from, int to)
        {
            double total = 0.0;
            for (int i = from; i < to; i++)
            {
                total += values[i];
            }
            return total / (to - from);
        }

        /// <summary>
        /// Pick peaks using MATLAB's method, assumes only 1 peak per same valued region.  
        /// https://www.mathworks.com/matlabcentral/answers/233954-finding-local-peaks-in-matlab-find-function#answer_187897
        /// </summary>
        public static int[] findPeakIndexes(double[] values, int startIndex, int endIndex, int peakThreshold)
        {
            var peaks = new List<int>();
            // Out-of-range bounds return an empty array instead of throwing.
            if (startIndex < 0 || endIndex > values.Length)
            {
                return peaks.ToArray();
            }
            // The first and last index of the range are never reported, because each candidate
            // needs a neighbour on both sides inside the array.
            for (int i = startIndex + 1; i < endIndex - 1; i++)
            {
                // Strict comparisons mean equal neighbours block a peak: in [1,3,2,5,5,4] with
                // threshold 0, only index 1 is returned.
                if (values[i] > values[i - 1] && values[i] > values[i + 1] && values[i] > peakThreshold)
                {
                    peaks.Add(i);
                }
            }
            return peaks.ToArray();
        }

        /// <summary>
        /// The index must have neighbours on both sides, so valid indexes are 1 through Length - 2.
        /// </summary>
        public static double findMinimumProminence(double[] values, int peakOrValleyIndex)
        {
            int markerLeft = peakOrValleyIndex - 1;
            double valuesLeft = values[markerLeft];
            int markerRight = peakOrValleyIndex + 1;
            double valuesRight = values[markerRight];

            // A left neighbour lower than the centre treats the point as a peak; otherwise it is
            // handled as a valley.
            if (valuesLeft < values[peakOrValleyIndex])
            {
                // Go left while values are ascending (MATLAB)
                while (markerLeft > 0 && values[markerLeft - 1] < valuesLeft)
                {
                    markerLeft--;
                    valuesLeft = values[markerLeft];
                }
                // Go right while values are ascending (MATLAB)
                while (markerRight < values.Length - 1 && values[markerRight + 1] < valuesRight)
                {
                    markerRight++;
                    valuesRight = values[markerRight];
                }
            }
            else
            {
                // Go left while values are descending (MATLAB)
                while (markerLeft > 0 && values[markerLeft - 1] > valuesLeft)
                {
                    markerLeft--;
                    valuesLeft = values[markerLeft];
                }
                // Go right while values are descending (MATLAB)
                while (markerRight < values.Length - 1 && values[markerRight + 1] > valuesRight)
                {
                    markerRight++;
                    valuesRight = values[markerRight];
                }
            }

            // Height above each side's turning point; for [0,2,5,3,4] at index 2, the left walk
            // reaches 0 and the right stops at 3, giving 5 and 2.
            double contrastLeft = Math.Abs(values[peakOrValleyIndex] - valuesLeft);
            double contrastRight = Math.Abs(values[peakOrValleyIndex] - valuesRight);

            // The smaller of the two side heights is returned, so the example above yields 2.
            if (contrastLeft < contrastRight)
            {
                return contrastLeft;
            }
            return contrastRight;
        }

        /// <summary>
        /// Integer version with the same walk-outward logic as the double overload.
        /// </summary>
        public static int findMinimumProminence(int[] values, int peakOrValleyIndex)
        {
            int markerLeft = peakOrValleyIndex - 1;
            int valuesLeft = values[markerLeft];
            int markerRight = peakOrValleyIndex + 1;
            int valuesRight = values[markerRight];

            if (valuesLeft < values[peakOrValleyIndex])
            {
                // Go left while values are ascending (MATLAB)
                while (markerLeft > 0 && values[markerLeft - 1] < valuesLeft)
                {
                    markerLeft--;
                    valuesLeft = values[markerLeft];
                }
                // Go right while values are ascending (MATLAB)
                while (markerRight < values.Length - 1 && values[markerRight + 1] < valuesRight)
                {
                    markerRight++;
                    valuesRight = values[markerRight];
                }
            }
            else
            {
                // Go left while values are descending (MATLAB)
                while (markerLeft > 0 && values[markerLeft - 1] > valuesLeft)
                {
                    markerLeft--;
                    valuesLeft = values[markerLeft];
                }
                // Go right while values are descending (MATLAB)
                while (markerRight < values.Length - 1 && values[markerRight + 1] > valuesRight)
                {
                    markerRight++;
                    valuesRight = values[markerRight];
                }
            }

            int contrastLeft = Math.Abs(values[peakOrValleyIndex] - valuesLeft);
            int contrastRight = Math.Abs(values[peakOrValleyIndex] - valuesRight);

            if (contrastLeft < contrastRight)
            {
                return contrastLeft;
            }
            return contrastRight;
        }

        public static double sum(double[] valuesToSum)
        {
            double total = 0.0;
            for (int i = 0; i < valuesToSum.Length; i++)
            {
                total += valuesToSum[i];
            }
            return total;
        }

        public static int sum(int[] valuesToSum)
        {
            int total = 0;
            for (int i = 0; i < valuesToSum.Length; i++)
            {
                total += valuesToSum[i];
            }
            return total;
        }

        /// <summary>
        /// Sums the half-open range [startIndex, endIndex); an empty range returns 0.
        /// </summary>
        public static double sum(double[] values, int startIndex, int endIndex)
        {
            double total = 0.0;
            for (int i = startIndex; i < endIndex; i++)
            {
                total += values[i];
            }
            return total;
        }

        public static int sum(int[] values, int startIndex, int endIndex)
        {
            int total = 0;
            for (int i = startIndex; i < endIndex; i++)
            {
                total += values[i];
            }
            return total;
        }

        public static int pickClosest(int[] peaksInRange, int index)
        {
            // The array must be non-empty; on a tie in distance, the earlier element is kept.
            int result = peaksInRange[0];
            for (int i = 1; i < peaksInRange.Length; i++)
            {
                if (Math.Abs(peaksInRange[i] - index) < Math.Abs(result - index))
                {
                    result = peaksInRange[i];
                }
            }
            return result;
        }

        /// <summary>
        /// Copies into a new array whose remaining slots default to zero; newLength must be at
        /// least numbers.Length.
        /// </summary>
        public static double[] zeroPadToNewArray(double[] numbers, int newLength)
        {
            var newNumbers = new double[newLength];
            for (int i = 0; i < numbers.Length; i++)
            {
                newNumbers[i] = numbers[i];
            }
            return newNumbers;
        }

        public static int getFrequencyFromCurveInterpolation(
            double[] frequencyMagnitudes, int peakIndex, double nyquistFrequency, int numberOfSamplesInFFTinput)
        {
            // 2nd-order interpolation to find more accurate peak
            // tf: https://ccrma.stanford.edu/~jos/parshl/Quadratic_Interpolation.html
            // math: https://ccrma.stanford.edu/~jos/sasp/Quadratic_Interpolation_Spectral_Peaks.html
            // k0 = peakIndex
            double alpha = frequencyMagnitudes[peakIndex - 1];
            double beta = frequencyMagnitudes[peakIndex];
            double gamma = frequencyMagnitudes[peakIndex + 1];
            // p is the fractional bin offset of the parabola's vertex through the three
            // magnitudes, lying between -0.5 and 0.5 when beta is the largest.
            double p = 0.5 * (gamma - alpha) / (2 * beta - gamma - alpha);
            // The divisor is bins per Hz; with N = 256 and nyquist 15, 10.2 / (128 / 15) ≈ 1.195
            // Hz, times 60 ≈ 71.7, and the cast truncates to 71. N / 2 is integer division.
            return (int)((peakIndex + p) / (numberOfSamplesInFFTinput / 2 / nyquistFrequency) * 60);
        }

        /// <summary>
        /// For int[] -> need to abs to avoid signs messing up the result
        /// </summary>
        public static int absSum(int[] sumOfChanges)
        {
            int total = 0;
            for (int i = 0; i < sumOfChanges.Length; i++)
            {
                // Adds absolute values, so [3, -3] totals 6 rather than 0.
                total += Math.Abs(sumOfChanges[i]);
            }
            return total;
        }
    }
}
