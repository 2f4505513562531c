/*
 * Labels connected areas in the region map held by RegionOfInterest and chooses which of them to
 * keep. Areas are found by scanning for a cell equal to 1 and flooding its 8-connected neighbours
 * with a new label. Labels start at 2 so they never clash with cells not yet visited. Callers
 * either keep only the largest area or keep the labels as they are. determineWhichROIAreasToUse
 * chooses among labelled areas by each area's summed change signal over time, keeping those whose
 * spectrum has a clear peak at a plausible rate, and merges the survivors back into a 0/1 map.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QCPRClassroom.CameraAlgorithm;

using MathNet.Numerics.IntegralTransforms;

namespace QCPRClassroom.CameraAlgorithm
{
    public class RegionOfInterestHelper
    {
        /// <summary>
        /// FFT size for the rate search. MathNet's ForwardReal needs FFT_LENGTH + 2 values of
        /// storage, hence the padding to that length further down.
        /// </summary>
        private static int FFT_LENGTH = 256;
        /// <summary>
        /// Cached window shared by all calls. It is replaced whenever a signal of a different
        /// length arrives, so it matches the last vector that was windowed.
        /// </summary>
        private static double[] hanningWindow = Utils.hanningWindow(FFT_LENGTH);

        /// <summary>
        /// Labels every area, then keeps exactly one. Sizes are counted per label, and the strict
        /// &gt; means a tie goes to the lower label, which is the area met first in a row-major
        /// scan.
        /// </summary>
        public static void makeSureThereAreOnlyOneRegionOfInterestArea(int[,] regionOfInterest)
        {
            int currentROImarker = 2;
            while (true)
            {
                Point coordinateOfAOne = findPositionOfAOne(regionOfInterest);
                if (coordinateOfAOne.X == -1)
                {
                    break;
                }
                markRegionOfInterestNeighbourhood(regionOfInterest, currentROImarker, coordinateOfAOne);
                currentROImarker++;
            }
            int numberOfROIs = currentROImarker - 2;
            // With no area, the value passed is 1, which no cell holds any more, so the map stays
            // all zero; with one area, it is label 2.
            if (numberOfROIs <= 1)
            {
                RegionOfInterestHelper.makeRegionOfInterestIntoOneAndZeros(regionOfInterest, currentROImarker - 1);
                return;
            }
            int[] ROIAreas = new int[numberOfROIs];
            int width = regionOfInterest.GetLength(1);
            int height = regionOfInterest.GetLength(0);
            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    if (regionOfInterest[i, j] > 0)
                    {
                        // Label L is counted at index L - 2.
                        ROIAreas[regionOfInterest[i, j] - 2]++;
                    }
                }
            }

            int maxIndex = 0;
            for (int i = 1; i < ROIAreas.Length; i++)
            {
                if (ROIAreas[i] > ROIAreas[maxIndex])
                {
                    maxIndex = i;
                }
            }
            RegionOfInterestHelper.makeRegionOfInterestIntoOneAndZeros(regionOfInterest, maxIndex + 2);
        }

        /// <summary>
        /// Uses the same labelling as above but leaves the labels in the map; it returns true only
        /// when at least two areas exist.
        /// </summary>
        public static bool markRegionOfInterestAreasWithAscendingNumbers(int[,] regionOfInterest)
        {
            int currentROImarker = 2;
            while (true)
            {
                Point coordinateOfAOne = findPositionOfAOne(regionOfInterest);
                if (coordinateOfAOne.X == -1)
                {
                    break;
                }
                markRegionOfInterestNeighbourhood(regionOfInterest, currentROImarker, coordinateOfAOne);
                currentROImarker++;
            }
            int numberOfROIs = currentROImarker - 2;
            return numberOfROIs > 1;
        }

        /// <summary>
        /// Sets every cell equal to the given label to 1 and every other cell to 0.
        /// </summary>
        private static void makeRegionOfInterestIntoOneAndZeros(int[,] regionOfInterest, int valueThatWillBeOneInRegionOfInterest)
        {
            int width = regionOfInterest.GetLength(1);
            int height = regionOfInterest.GetLength(0);
            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    if (regionOfInterest[i, j] == valueThatWillBeOneInRegionOfInterest)
                    {
                        regionOfInterest[i, j] = 1;
                    }
                    else
                    {
                        regionOfInterest[i, j] = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Flood fill. The start cell is labelled, then neighbours still equal to 1 are queued;
        /// because the list is read from its front, cells are handled first in, first out. Each
        /// cell is labelled when it is taken out, and a cell already waiting is not queued twice,
        /// so the loop ends once the area has no unlabelled 1 left.
        /// </summary>
        private static void markRegionOfInterestNeighbourhood(int[,] regionOfInterest, int currentROImarker, Point coordinateOfAOne)
        {
            regionOfInterest[coordinateOfAOne.Y, coordinateOfAOne.X] = currentROImarker;
            List<Point> coordinateStack = new List<Point>();
            addNeighboursToStack(coordinateOfAOne, coordinateStack, regionOfInterest);
            while (coordinateStack.Count() > 0)
            {
                Point currentCoordinateOfAOne = coordinateStack.First();
                coordinateStack.RemoveAt(0);
                regionOfInterest[currentCoordinateOfAOne.Y, currentCoordinateOfAOne.X] = currentROImarker;
                addNeighboursToStack(currentCoordinateOfAOne, coordinateStack, regionOfInterest);
            }
        }

        /// <summary>
        /// Queues each of the up to eight surrounding cells that lies inside the grid and still
        /// holds 1; the bound checks on Y and X keep edge cells from reading outside the array.
        /// </summary>
        private static void addNeighboursToStack(Point coordinateOfAOne, List<Point> coordinateStack, int[,] regionOfInterest)
        {
            int width = regionOfInterest.GetLength(1);
            int height = regionOfInterest.GetLength(0);
            if (coordinateOfAOne.Y > 0 && coordinateOfAOne.X > 0 && regionOfInterest[coordinateOfAOne.Y - 1, coordinateOfAOne.X - 1] == 1)
            {
                addCoordiatesToStack(coordinateOfAOne.Y - 1, coordinateOfAOne.X - 1, coordinateStack);
            }
            if (coordinateOfAOne.Y > 0 && regionOfInterest[coordinateOfAOne.Y - 1, coordinateOfAOne.X] == 1)
            {
                addCoordiatesToStack(coordinateOfAOne.Y - 1, coordinateOfAOne.X, coordinateStack);
            }
            if (coordinateOfAOne.X > 0 && regionOfInterest[coordinateOfAOne.Y, coordinateOfAOne.X - 1] == 1)
            {
                addCoordiatesToStack(coordinateOfAOne.Y, coordinateOfAOne.X - 1, coordinateStack);
            }
            if (coordinateOfAOne.Y > 0 && coordinateOfAOne.X < width - 1 && regionOfInterest[coordinateOfAOne.Y - 1, coordinateOfAOne.X + 1] == 1)
            {
                addCoordiatesToStack(coordinateOfAOne.Y - 1, coordinateOfAOne.X + 1, coordinateStack);
            }
            if (coordinateOfAOne.Y < height - 1 && coordinateOfAOne.X > 0 && regionOfInterest[coordinateOfAOne.Y + 1, coordinateOfAOne.X - 1] == 1)
            {
                addCoordiatesToStack(coordinateOfAOne.Y + 1, coordinateOfAOne.X - 1, coordinateStack);
            }
            if (coordinateOfAOne.Y < height - 1 && regionOfInterest[coordinateOfAOne.Y + 1, coordinateOfAOne.X] == 1)
            {
                addCoordiatesToStack(coordinateOfAOne.Y + 1, coordinateOfAOne.X, coordinateStack);
            }
            if (coordinateOfAOne.X < width - 1 && regionOfInterest[coordinateOfAOne.Y, coordinateOfAOne.X + 1] == 1)
            {
                addCoordiatesToStack(coordinateOfAOne.Y, coordinateOfAOne.X + 1, coordinateStack);
            }
            if (coordinateOfAOne.Y < height - 1 && coordinateOfAOne.X < width - 1 && regionOfInterest[coordinateOfAOne.Y + 1, coordinateOfAOne.X + 1] == 1)
            {
                addCoordiatesToStack(coordinateOfAOne.Y + 1, coordinateOfAOne.X + 1, coordinateStack);
            }

        }
        /// <summary>
        /// Searches the pending list linearly for a duplicate before adding; this takes y first,
        /// while Point is built as (x, y).
        /// </summary>
        private static void addCoordiatesToStack(int yPosition, int xPosition, List<Point> coordinateStack)
        {
            bool alreadyExists = coordinateStack.Any(p => p.X == xPosition && p.Y == yPosition);
            if (alreadyExists)
            {
                return;
            }
            coordinateStack.Add(new Point(xPosition, yPosition));
        }

        /**
         * Find first one and return its position
         */
        private static Point findPositionOfAOne(int[,] regionOfInterest)
        {
            // Scans rows top to bottom and columns left to right, returning (column, row) as X and
            // Y. (-1, -1) means no cell equals 1, and that ends the labelling loops.
            int height = regionOfInterest.GetLength(0);
            int width = regionOfInterest.GetLength(1);
            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    if (regionOfInterest[i, j] == 1)
                    {
                        return new Point(j, i);
                    }
                }
            }
            return new Point(-1, -1);
        }

        /// <returns>True if reasonable region of interest area found, otherwise false.</returns>
        public static bool determineWhichROIAreasToUse(RegionOfInterest regionOfInterest, ImageblockCollection imageblockCollection, double fps, int numberOfImagesInCurrentSignal)
        {
            // Areas of a single block are dropped first. One remaining area is kept as the region;
            // none resets the region and returns false.
            Dictionary<int, int> ROIAreaCounts = regionOfInterest.getROIAreaCounts();
            ROIAreaCounts = removeROIAreaCountsBelowTwo(ROIAreaCounts);
            // if more than one area merge them, if only one, done, if none return false
            if (ROIAreaCounts.Count() == 1)
            {
                regionOfInterest.makeROIIntoOneAndZerosBasedOnKeysInHashmap(ROIAreaCounts);
                return true;
            }
            if (ROIAreaCounts.Count() == 0)
            {
                regionOfInterest.resetRegionOfInterest();
                return false;
            }

            // More than one area, find fft's on both, discount if frequency out of range
            var frequenciesForROIAreas = new Dictionary<int, int>();
            // With several areas, each is judged on its own change signal over the last
            // numberOfImagesInCurrentSignal images. An area survives only if the signal is large
            // enough and its spectrum shows a clear peak in range.
            foreach (var ROIAreaNumber in ROIAreaCounts.Keys)
            {
                int[] summedChangesVector = imageblockCollection.getSumOfChangesUsingRegionOfInterestAreaNumber(regionOfInterest.getRegionOfInterest(), ROIAreaNumber, numberOfImagesInCurrentSignal);

                // The value from Utils.absSum must reach 100 times the vector length; for example,
                // 240 samples need at least 24000.
                int sum = Utils.absSum(summedChangesVector);

                // no need to do fft if total sum is too small
                if (sum < summedChangesVector.Length * 100)
                {
                    continue;
                }

                double[] summedChangesVectorDoubleZeroPadded = new double[summedChangesVector.Length];
                for (int i = 0; i < summedChangesVectorDoubleZeroPadded.Length; i++)
                {
                    summedChangesVectorDoubleZeroPadded[i] = summedChangesVector[i];
                }

                // making sure Hann window length equals summedChangesVector.length
                if (hanningWindow.Length != summedChangesVectorDoubleZeroPadded.Length)
                {
                    hanningWindow = Utils.hanningWindow(summedChangesVectorDoubleZeroPadded.Length);
                }

                // Applies the Hann window before the transform.
                summedChangesVectorDoubleZeroPadded = Utils.multiplyElementWise(summedChangesVectorDoubleZeroPadded, hanningWindow);

                // can only do power of two fft
                // 256, as 240 is about the minimum sample collected in an iteration, i think
                summedChangesVectorDoubleZeroPadded = Utils.zeroPadToNewArray(summedChangesVectorDoubleZeroPadded, FFT_LENGTH + 2);

                // do fft
                Fourier.ForwardReal(summedChangesVectorDoubleZeroPadded, FFT_LENGTH, FourierOptions.AsymmetricScaling);

                double[] ftMagnitude = Utils.frequencyMagnitudeFromFFT(summedChangesVectorDoubleZeroPadded);

                // slightly hardcode a high enough to ignore any low frequency artifacts

                const double FREQUENCY_THRESHOLD = 0.55;
                // Bin k stands for k × nyquist / (FFT_LENGTH / 2) Hz, so a frequency f maps to
                // index f × 128 / nyquist. Example at 30 fps: nyquist is 15 and 128 / 15 ≈ 8.53,
                // so the lower index is (int)(0.55 × 8.53) = 4 and the upper is (int)(2.7 × 8.53)
                // = 23.
                double nyquistFrequency = fps / 2;

                // indices are 1:1 with frequencies
                int lowerIndex = (int) (FREQUENCY_THRESHOLD * ((FFT_LENGTH / 2) / nyquistFrequency));

                // upper threshold limits at about 160 compressions per minute
                int upperIndex = (int) (2.7 * ((FFT_LENGTH / 2) / nyquistFrequency));

                // The peak is searched only between those bins and is compared with their mean
                // magnitude.
                int maxIndex = Utils.findIndexOfMax(ftMagnitude, lowerIndex, upperIndex);
                double averageFromLimitsOfFFT = Utils.averageFromTo(ftMagnitude, lowerIndex, upperIndex);

                const double FREQUENCY_FOCUS_RATIO_CONSTANT = 1.5;
                const int CHANGE_SUM_THRESHOLD = 100000;

                // The peak must be at least 1.5 times the band mean. Between 1.5 and 2 times, it
                // must also reach 100000 in magnitude, so a weakly focused peak is kept only when
                // it is strong.
                if (ftMagnitude[maxIndex] / averageFromLimitsOfFFT < FREQUENCY_FOCUS_RATIO_CONSTANT)
                {
                    continue;
                }
                // this is probably "biased", but it seems to watch out for leaking frequency component
                // movements in background if enough movement in actual targed
                if (ftMagnitude[maxIndex] / averageFromLimitsOfFFT < 2 && ftMagnitude[maxIndex] < CHANGE_SUM_THRESHOLD)
                {
                    continue;
                }

                // Utils refines the peak position by curve interpolation; estimates from 40 to 160
                // inclusive are accepted and any other estimate drops the area.
                int frequency = Utils.getFrequencyFromCurveInterpolation(ftMagnitude, maxIndex, nyquistFrequency,
                    FFT_LENGTH);

                // filter out implausible frequency estimates
                if (frequency >= 40 && frequency <= 160)
                {
                    frequenciesForROIAreas.Add(ROIAreaNumber, frequency);
                }
            }

            // No area passed every test, so the region is reset and false is returned.
            if (frequenciesForROIAreas.Count() == 0)
            {
                regionOfInterest.resetRegionOfInterest();
                return false;
            }

            // All passing areas become 1 together, so several passing areas merge into one region.
            regionOfInterest.makeROIIntoOneAndZerosBasedOnKeysInHashmap(frequenciesForROIAreas);

	        return true;
        }

        /// <summary>
        /// Returns a new dictionary holding only labels with more than one cell; the input is left
        /// as it is.
        /// </summary>
        public static Dictionary<int, int> removeROIAreaCountsBelowTwo(Dictionary<int, int> ROIAreaCounts)
        {
            Dictionary<int, int> ROIAreaCountsNew = new Dictionary<int, int>();
            foreach (var ROIAreaNumber in ROIAreaCounts.Keys)
            {
                int count = ROIAreaCounts[ROIAreaNumber];
                // This is a guess why some small block are included in the region of interest
                if (count > 1)
                {
                    ROIAreaCountsNew.Add(ROIAreaNumber, count);
                }
            }
            return ROIAreaCountsNew;
        }
    }
}
