using MathNet.Numerics.IntegralTransforms;
using System;
using System.Collections.Generic;
using System.Linq;

namespace QCPRClassroom.CameraAlgorithm
{
    /// <summary>
    /// Finds the dominant motion frequency in an amplitude curve by windowed, zero-padded FFT and
    /// peak picking, and marks results it doubts.
    /// </summary>
    public class Analyzer
    {
        public class Result
        {
            public double Frequency { get; set; }

            public bool NoDistinctFrequencyFound { get; set; }

            public bool ScepticalToFrequency { get; set; }

            public Result()
            {

            }

            public Result(double frequency)
            {
                this.Frequency = frequency;
            }
        }

        private double[] hanningWindow;

        /// <summary>
        /// FFT length. Bin k corresponds to k * fps / 256 Hz.
        /// </summary>
        private int numberOfSamplesInFFTinput = 256;

        public Analyzer()
        {
            // Rebuilt in doFFT whenever the input length differs from the window length.
            this.hanningWindow = Utils.hanningWindow(15); // The 15 is just a default
        }

        /// <summary>
        /// framesPerSecond sets the bin-to-Hz scale. Returns Frequency 0 with no flags set when no
        /// peak is found in the band.
        /// </summary>
        public Result EstimateFrequencyByUsingFFT(int[] input, double framesPerSecond)
        {
            Result result = new Result();

            // Convert to doubles
            double[] values = new double[input.Length];
            for (int i = 0; i < input.Length; i++)
            {
                values[i] = (double)input[i];
            }

            // The x values for the image data is the frequency as you would expect
            double nyquistValue = framesPerSecond / 2; // The sampling theoren

            // Calculate which indexes that correspond to the interesting frequencies (which we determine here to be 0.55 Hz to 2.9 Hz)
            double fqcyA = 0.55;
            // Example: at 30 fps the Nyquist value is 15, so the band 0.55..2.9 Hz maps to bins
            // 4..24.
            int freqLowLimitBinNr = (int)(fqcyA * (numberOfSamplesInFFTinput / 2 / nyquistValue));
            double fqcyB = 2.9;
            int freqHighLimitBinNr = (int)(fqcyB * (numberOfSamplesInFFTinput / 2 / nyquistValue));

            // Perform the FFT and calculate the magnitude
            double[] yAxisValues = doFFT(values);

            // Locate the magnitude peaks
            int[] peaks = Utils.findPeakIndexes(yAxisValues, freqLowLimitBinNr, freqHighLimitBinNr, 0);

            // Determine the highest peak
            if (peaks.Length < 1)
            {
                return result; // No peaks -> no frequency, return a new class to initialize frequency at 0
            }

            int BinsOfCandidateFreq = peaks[0];
            double HPYAxisValues = yAxisValues[BinsOfCandidateFreq];
            for (int i = 1; i < peaks.Length; i++)
            {
                if (yAxisValues[peaks[i]] > HPYAxisValues)
                {
                    BinsOfCandidateFreq = peaks[i];
                    HPYAxisValues = yAxisValues[BinsOfCandidateFreq];
                }
            }

            // Set the threshold (which is fitted) to be 60 % of found max
            int threshold = (int)Math.Round((float)(HPYAxisValues * 0.6));

            // Evaluate all peaks to see if their value is inside the window set by the threshold. 
            // Collect all the indexes that fulfill the condition
            List<int> valuesFulfillingCondition = new List<int>();
            for (int i = 0; i < peaks.Length; i++)
            {
                var isWithinBandwith = yAxisValues[peaks[i]] > threshold;
                if (isWithinBandwith) 
                    valuesFulfillingCondition.Add(peaks[i]);
            }

            // Check whether there are more than 1 candidate, and whether the conditions are fulfilled
            if (valuesFulfillingCondition.Count() >= 2 && yAxisValues[BinsOfCandidateFreq] > 100000)
            {
                double hPYA1 = yAxisValues[valuesFulfillingCondition[1]];
                double hPPA1 = yAxisValues[valuesFulfillingCondition[0]];
                double quotientHeight = hPYA1 / hPPA1;

                // Two equal heights give no way to choose between the peaks.
                if (quotientHeight == 1)
                {
                    result.NoDistinctFrequencyFound = true;
                    return result;
                }

                if (quotientHeight > 0.75 && quotientHeight < 1.5) // Not a very big difference in height
                {
                    double frequencyQuotient = (double)valuesFulfillingCondition[1] / (double)valuesFulfillingCondition[0];
                    if (frequencyQuotient < 2.3 && frequencyQuotient > 1.7)
                    {
                        result.Frequency = Utils.getFrequencyFromCurveInterpolation(
                            yAxisValues,
                            valuesFulfillingCondition[0],
                            nyquistValue,
                            this.numberOfSamplesInFFTinput
                        );
                        result.ScepticalToFrequency = true;
                    }
                }
            }

            // If there is only 1 or we didn't return
            if (result.ScepticalToFrequency == false)
            { 
                result.Frequency = Utils.getFrequencyFromCurveInterpolation(yAxisValues, BinsOfCandidateFreq, nyquistValue, this.numberOfSamplesInFFTinput);
            }

            // Check if valid answer
            double averageHeight = Utils.averageFromTo(yAxisValues, freqLowLimitBinNr, freqHighLimitBinNr);

            // The peak must stand at least 1.6 times above the band average and reach at least
            // 80000 in absolute height. Between 1.6 and 2.2 times it is only accepted if it
            // reaches 300000.
            if (yAxisValues[BinsOfCandidateFreq] / averageHeight < 1.6)
            {
                result.ScepticalToFrequency = true;
                result.NoDistinctFrequencyFound = true;
                return result;
            }
            if (yAxisValues[BinsOfCandidateFreq] < 80000)
            {
                result.NoDistinctFrequencyFound = true;
                result.ScepticalToFrequency = true;
                return result;
            }
            if (yAxisValues[BinsOfCandidateFreq] / averageHeight < 2.2)
            {
                result.ScepticalToFrequency = true;
                if (yAxisValues[BinsOfCandidateFreq] < 300000)
                {
                    result.NoDistinctFrequencyFound = true;
                    return result;
                }
            }

            // Only the accepting path reaches this line, so the shared flag keeps its old value
            // after a rejection.
            GlobalVariables.GlobalScepticalFrequency = result.ScepticalToFrequency;

            return result;
        }

        /// <summary>
        /// Windows the input and returns FFT magnitudes. The window is cached and only rebuilt when
        /// the input length changes.
        /// </summary>
        public double[] doFFT(double[] values)
        {
            if (this.hanningWindow.Length != values.Length)
            {
                this.hanningWindow = Utils.hanningWindow(values.Length);
            }

            values = Utils.multiplyElementWise(values, this.hanningWindow);

			// Zero pad to get a better resolution in the FFT which in turn increases the precision		
			values = Utils.zeroPadToNewArray(values, this.numberOfSamplesInFFTinput + 2);

            // from the MathNet.Numeric library. Uses symmetry to save time, as well as efficient algorithm
            // The numberOfSamplesInFFTinput is the number of samples used when calculating the FFT
            // We tell it not to scale the transform (Matlab convention) instead of using MathNet's default scaling.
            Fourier.ForwardReal(values, this.numberOfSamplesInFFTinput, MathNet.Numerics.IntegralTransforms.FourierOptions.Matlab); // In place transform in input values

            // Now calculate the magnitudes of the FFT. It will be a complex vector
            double[] resultingMagnitudes = Utils.frequencyMagnitudeFromFFT(values);

            return resultingMagnitudes;
        }
    }
}
