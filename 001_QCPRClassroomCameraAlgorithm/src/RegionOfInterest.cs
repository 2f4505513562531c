/*
 * Tracks which blocks of a grid of image blocks belong to the moving region. The region is held as
 * an int map indexed [row, column], where 1 marks a member and, after labelling, 2 and up mark
 * separate areas. calculateRegionOfInterest is called once per batch of block data. While no
 * region exists, it accumulates per-block runs of above-average change and, from the fourth call
 * on, turns them into one filled area. Once a region exists, each call instead re-decides the
 * region's borders and relabels its areas. The map's block sum before each call is kept in a short
 * history that callers can read back, and getROIAreaCounts with
 * makeROIIntoOneAndZerosBasedOnKeysInHashmap let RegionOfInterestHelper choose which labelled
 * areas to keep.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace QCPRClassroom.CameraAlgorithm
{
    public class RegionOfInterest
    {

        /// <summary>
        /// Outcome of one calculateRegionOfInterest call: whether a region exists afterwards, and
        /// whether tracking split it into several areas, which are then left labelled in the map
        /// rather than set back to 1.
        /// </summary>
        public class RegionOfInterestCalculatedResult
        {
            public bool RegionOfInterestEstablished { get; }

            public bool MoreThanOneROIAreaFound { get; }

            public RegionOfInterestCalculatedResult(bool regionOfInterestEstablished, bool moreThanOneROIAreaFound)
            {
                RegionOfInterestEstablished = regionOfInterestEstablished;
                MoreThanOneROIAreaFound = moreThanOneROIAreaFound;
            }

        }

        /// <summary>
        /// Current map, [row, column]: 0 outside, 1 inside, or area labels from 2 upward after a
        /// call that found several areas. getRegionOfInterest returns this same array, and several
        /// methods replace it with a new one, so a reference held by a caller can stop reflecting
        /// the region.
        /// </summary>
        private int[,] regionOfInterestArea;

        private int[,] includeAndExcludeFromRegionOfInterestCounters;

        private bool regionOfInterestEstablished;

        /// <summary>
        /// Calls made since the last reset while no region was established; the first three of them
        /// only collect data.
        /// </summary>
        private int numberOfTimesRegionOfInterestCalculated;

        /*
         * numbers above average during calculation samples
         * */
        private int[,] aboveAverageHistory;

        private int numberOfHorizontalBlocks;
        private int numberOfVerticalBlocks;

        /// <summary>
        /// The history holds at most 14 entries, because a value is appended first and the oldest
        /// is dropped once the count reaches 15.
        /// </summary>
        private static int NUMBER_OF_ROI_BLOCKS_HISTORY_MAX_LENGTH = 15;
        private List<int> numberOfROIBlocksHistory;
        private int lastFoundNumberOfBlocksInROI;

        /// <summary>
        /// Arguments are rows first, then columns; all maps start at zero and no region is
        /// established.
        /// </summary>
        public RegionOfInterest(int numberOfVerticalBlocks, int numberOfHorizontalBlocks)
        {
            this.regionOfInterestArea = new int[numberOfVerticalBlocks, numberOfHorizontalBlocks];
            this.includeAndExcludeFromRegionOfInterestCounters = new int[numberOfVerticalBlocks, numberOfHorizontalBlocks];
            this.regionOfInterestEstablished = false;
            this.numberOfTimesRegionOfInterestCalculated = 0;
            this.numberOfHorizontalBlocks = numberOfHorizontalBlocks;
            this.numberOfVerticalBlocks = numberOfVerticalBlocks;
            this.aboveAverageHistory = new int[numberOfVerticalBlocks, numberOfHorizontalBlocks];
            this.lastFoundNumberOfBlocksInROI = 0;
            this.numberOfROIBlocksHistory = new List<int>();
        }

        public int[,] getRegionOfInterest()
        {
            return this.regionOfInterestArea;
        }

        public int getNumberOfBlocks()
        {
            return this.numberOfHorizontalBlocks * this.numberOfVerticalBlocks;
        }

        /// <summary>
        /// Clears the region and the calculation count so that the next calls rebuild from scratch.
        /// aboveAverageHistory is not cleared here, so block runs already counted carry over into
        /// the rebuild.
        /// </summary>
        public void resetRegionOfInterest()
        {
            this.regionOfInterestEstablished = false;
            this.regionOfInterestArea = new int[numberOfVerticalBlocks, numberOfHorizontalBlocks];
            this.includeAndExcludeFromRegionOfInterestCounters = new int[numberOfVerticalBlocks, numberOfHorizontalBlocks];
            this.numberOfTimesRegionOfInterestCalculated = 0;
            this.lastFoundNumberOfBlocksInROI = 0;
        }


        /// <summary>
        /// Sums every cell of the current map and appends the sum to the history. It runs at the
        /// start of each calculateRegionOfInterest, so each entry reflects the map as the previous
        /// call left it.
        /// </summary>
        private int numberOfBlocksInRegionOfInterest()
        {
            int numberOfBlocksInRegionOfInterest = 0;
            for (int i = 0; i < numberOfVerticalBlocks; i++)
            {
                for (int j = 0; j < numberOfHorizontalBlocks; j++)
                {
                    numberOfBlocksInRegionOfInterest += this.regionOfInterestArea[i, j];
                }
            }
            this.lastFoundNumberOfBlocksInROI = numberOfBlocksInRegionOfInterest;
            this.numberOfROIBlocksHistory.Add(numberOfBlocksInRegionOfInterest);
            if (this.numberOfROIBlocksHistory.Count() >= NUMBER_OF_ROI_BLOCKS_HISTORY_MAX_LENGTH)
            {
                this.numberOfROIBlocksHistory.RemoveAt(0);
            }
            return numberOfBlocksInRegionOfInterest;
        }

        /// <summary>
        /// Sums the newest stepsInHistoryToGoBack entries; the j &gt;= 0 test stops at the oldest
        /// entry when more steps are asked for than are held. Example: history [3, 4, 5] with 2
        /// steps gives i = 1, j runs 2 then 1, and the sum is 5 + 4 = 9.
        /// </summary>
        public int getSumOfROIBlocksFromHistory(int stepsInHistoryToGoBack)
        {
            int sum = 0;
            for (int i = this.numberOfROIBlocksHistory.Count() - stepsInHistoryToGoBack, j = this.numberOfROIBlocksHistory.Count() - 1; j >= i && j >= 0; j--)
            {
                sum += this.numberOfROIBlocksHistory[j];
            }
            return sum;
        }

        /// <summary>
        /// Returns up to historyStepsToGet of the newest entries in oldest-to-newest order, filling
        /// the array from its end while walking the list backwards. Example: history [3, 4, 5] with
        /// 2 gives [4, 5]; asking for 10 clamps to 3 and returns the whole history.
        /// </summary>
        public int[] getNumberOfROIBlocksHistory(int historyStepsToGet)
        {
            if (this.numberOfROIBlocksHistory.Count() <= historyStepsToGet)
            {
                historyStepsToGet = this.numberOfROIBlocksHistory.Count();
            }
            int[] fromHistory = new int[historyStepsToGet];
            int insertIndex = historyStepsToGet - 1;
            for (int i = this.numberOfROIBlocksHistory.Count() - 1; i > this.numberOfROIBlocksHistory.Count() - 1 - historyStepsToGet; i--)
            {
                fromHistory[insertIndex--] = this.numberOfROIBlocksHistory[i];
            }
            return fromHistory;
        }


        /// <summary>
        /// Per-batch entry point. If a region exists and the counted sum is at least 2, the
        /// tracking path adjusts it and returns. Otherwise the build path runs, either because
        /// there was no region or because one shrank below 2 and is reset here. After a reset, the
        /// build path needs four calls before it sets a region.
        /// </summary>
        public RegionOfInterestCalculatedResult calculateRegionOfInterest(ImageblockCollection imageBlocks)
        {
            int numberOfBlocksInRegionOfInterest = this.numberOfBlocksInRegionOfInterest();

            if (this.regionOfInterestEstablished)
            {
                if (numberOfBlocksInRegionOfInterest < 2)
                {
                    this.resetRegionOfInterest();

                }
                else
                {

                    // one more calculation
                    this.findRegionOfInterestBasedOnPrevious(imageBlocks);

                    // Labels each 8-connected area 2, 3 and so on. With one area, the label is
                    // flattened back to 1; with several, the labels stay for
                    // RegionOfInterestHelper.determineWhichROIAreasToUse to choose from.
                    bool moreThanOneROIAreaFound = RegionOfInterestHelper.markRegionOfInterestAreasWithAscendingNumbers(this.regionOfInterestArea);
                    if (!moreThanOneROIAreaFound)
                    {
                        this.makeSureAllLargerThanZeroAreOne();
                    }

                    return new RegionOfInterestCalculatedResult(this.regionOfInterestEstablished, moreThanOneROIAreaFound);
                }
            }

            // not found if here
            this.numberOfTimesRegionOfInterestCalculated++;
            // The batch average is the threshold for this call's above-threshold map, which
            // extends or restarts each block's run in aboveAverageHistory.
            int averageSum = imageBlocks.getAverageSumOfChangesSum();
            int[,] blocksAboveAverage = imageBlocks.getLogicalBlockMapOfBlocksAboveThreshold(averageSum);
            this.aboveAverageHistory = this.sumAboveAverageBlocks(this.aboveAverageHistory, blocksAboveAverage);
            // The counter was just incremented, so calls one to three return here without a
            // region, and the fourth call is the first that can establish one.
            if (this.numberOfTimesRegionOfInterestCalculated < 4)
            {
                return new RegionOfInterestCalculatedResult(this.regionOfInterestEstablished, false);
            }
            // Keeps blocks whose run reached 3, meaning they were above average in at least the
            // last three calls. It then fills gaps between the outermost blocks of each row and
            // column, drops blocks absent from the current batch's threshold-0 map, and reduces
            // the result to its largest connected area.
            int[,] regionOfInterest = this.makeBlocksIntoOneAndZeros(this.aboveAverageHistory, 3);
            regionOfInterest = this.fillGapsInRegionOfInterest(regionOfInterest);
            regionOfInterest = this.combineRegionOfInterestBlocksWhereBothAreOne(regionOfInterest, imageBlocks.getLogicalBlockMapOfBlocksAboveThreshold(0));

            RegionOfInterestHelper.makeSureThereAreOnlyOneRegionOfInterestArea(regionOfInterest);

            // The region is marked established even when the map ended up empty; the next call
            // then counts fewer than 2 and resets.
            this.regionOfInterestArea = regionOfInterest;
            this.regionOfInterestEstablished = true;
            return new RegionOfInterestCalculatedResult(this.regionOfInterestEstablished, false);
        }

        /// <summary>
        /// Turns area labels back to plain 1 when only one area was found.
        /// </summary>
        private void makeSureAllLargerThanZeroAreOne()
        {
            for (int i = 0; i < this.numberOfVerticalBlocks; i++)
            {
                for (int j = 0; j < this.numberOfHorizontalBlocks; j++)
                {
                    if (this.regionOfInterestArea[i, j] > 0)
                    {
                        this.regionOfInterestArea[i, j] = 1;
                    }
                }
            }
        }

        /// <summary>
        /// Fills each row first, then each column, so the column pass sees rows that are already
        /// filled. Example: a row 0 1 0 0 1 0 becomes 0 1 1 1 1 0.
        /// </summary>
        private int[,] fillGapsInRegionOfInterest(int[,] regionOfInterest)
        {
            for (int i = 0; i < numberOfVerticalBlocks; i++)
            {
                int[] newRoiLine = this.fillGapsInRegionOfInterestInHorizontalLine(regionOfInterest, i);
                for (int j = 0; j < newRoiLine.Length; j++)
                {
                    regionOfInterest[i, j] = newRoiLine[j];
                }
            }

            for (int i = 0; i < numberOfHorizontalBlocks; i++)
            {
                regionOfInterest = this.fillGapsInRegionOfInterestInVerticalLine(regionOfInterest, i);
            }
            return regionOfInterest;
        }

        /// <summary>
        /// lastIndexOfOne is only set by a second 1, so a column with fewer than two 1s is returned
        /// untouched. Otherwise every cell strictly between the first and last 1 is set to 1 in
        /// place.
        /// </summary>
        private int[,] fillGapsInRegionOfInterestInVerticalLine(int[,] regionOfInterest, int lineNumber)
        {
            int firstIndexOfOne = -1;
            int lastIndexOfOne = -1;
            for (int i = 0; i < numberOfVerticalBlocks; i++)
            {
                if (regionOfInterest[i, lineNumber] == 1)
                {
                    if (firstIndexOfOne == -1)
                    {
                        firstIndexOfOne = i;
                    }
                    else
                    {
                        lastIndexOfOne = i;
                    }
                }
            }
            if (lastIndexOfOne == -1)
            {
                return regionOfInterest;
            }
            else
            {
                for (int i = (firstIndexOfOne + 1); i < lastIndexOfOne; i++)
                {
                    regionOfInterest[i, lineNumber] = 1;
                }
            }
            return regionOfInterest;

        }

        /// <summary>
        /// Works on a copy of row y. The copy is returned unchanged when the first and last
        /// positions of 1 reported by Utils coincide; otherwise the cells between them become 1.
        /// </summary>
        private int[] fillGapsInRegionOfInterestInHorizontalLine(int[,] image, int y)
        {
            int[] rowToReturn = new int[image.GetLength(1)];

            for (int i = 0; i < rowToReturn.Length; i++)
            {
                rowToReturn[i] = image[y, i];
            }

            int firstOne = Utils.firstIndexOf(rowToReturn, 1);
            int lastOne = Utils.lastIndexOf(rowToReturn, 1);
            if (firstOne == lastOne)
            {
                return rowToReturn;
            }
            for (int i = (firstOne + 1); i < lastOne; i++)
            {
                rowToReturn[i] = 1;
            }
            return rowToReturn;
        }

        /// <summary>
        /// Tracking step. Its threshold is a tenth of the value from
        /// getAverageSumOfChangesSumWithThreshold(100); for example, 5000 gives 500.
        /// </summary>
        private void findRegionOfInterestBasedOnPrevious(ImageblockCollection imageBlocks)
        {
            int averageSum = (int)(imageBlocks.getAverageSumOfChangesSumWithThreshold(100) * 0.1);

            for (int i = 0; i < this.numberOfVerticalBlocks; i++)
            {
                for (int j = 0; j < this.numberOfHorizontalBlocks - 1; j++)
                {
                    // Only border pairs are revisited: horizontal neighbours where exactly one
                    // cell is inside. Each cell of such a pair is re-decided by its own change
                    // sum. Because the map is updated during the scan, a block that turns on can
                    // make the next pair a border too, so the region can grow several blocks along
                    // a row in one pass.
                    if (this.regionOfInterestArea[i, j] == 1 ^ this.regionOfInterestArea[i, j + 1] == 1)
                    {
                        if (imageBlocks.getImageblock(i, j).LastCalculatedSumOfChangesSum > averageSum)
                        {
                            this.regionOfInterestArea[i, j] = 1;
                        }
                        else
                        {
                            this.regionOfInterestArea[i, j] = 0;
                        }
                        if (imageBlocks.getImageblock(i, j + 1).LastCalculatedSumOfChangesSum > averageSum)
                        {
                            this.regionOfInterestArea[i, j + 1] = 1;
                        }
                        else
                        {
                            this.regionOfInterestArea[i, j + 1] = 0;
                        }
                    }
                }
            }

            // Runs the same border test on vertical neighbours, using the map as the row pass left
            // it.
            for (int i = 0; i < this.numberOfHorizontalBlocks; i++)
            {
                for (int j = 0; j < this.numberOfVerticalBlocks - 1; j++)
                {
                    if (this.regionOfInterestArea[j, i] == 1 ^ this.regionOfInterestArea[j + 1, i] == 1)
                    {
                        if (imageBlocks.getImageblock(j, i).LastCalculatedSumOfChangesSum > averageSum)
                        {
                            this.regionOfInterestArea[j, i] = 1;
                        }
                        else
                        {
                            this.regionOfInterestArea[j, i] = 0;
                        }
                        if (imageBlocks.getImageblock(j + 1, i).LastCalculatedSumOfChangesSum > averageSum)
                        {
                            this.regionOfInterestArea[j + 1, i] = 1;
                        }
                        else
                        {
                            this.regionOfInterestArea[j + 1, i] = 0;
                        }
                    }
                }
            }

            // Blocks on the outer rows and columns are removed when they are strictly below the
            // threshold, even if the border tests kept them.
            for (int i = 0; i < numberOfVerticalBlocks; i++)
            {
                if (imageBlocks.getImageblock(i, 0).LastCalculatedSumOfChangesSum < averageSum)
                {
                    this.regionOfInterestArea[i, 0] = 0;
                }
                if (imageBlocks.getImageblock(i, numberOfHorizontalBlocks - 1).LastCalculatedSumOfChangesSum < averageSum)
                {
                    this.regionOfInterestArea[i, numberOfHorizontalBlocks - 1] = 0;
                }
            }
            for (int i = 0; i < numberOfHorizontalBlocks; i++)
            {
                if (imageBlocks.getImageblock(0, i).LastCalculatedSumOfChangesSum < averageSum)
                {
                    this.regionOfInterestArea[0, i] = 0;
                }
                if (imageBlocks.getImageblock(numberOfVerticalBlocks - 1, i).LastCalculatedSumOfChangesSum < averageSum)
                {
                    this.regionOfInterestArea[numberOfVerticalBlocks - 1, i] = 0;
                }
            }
            // A block must also exceed half the plain batch average to stay in the region.
            double averageSumOfChangesSumAbsolute = imageBlocks.getAverageSumOfChangesSum() * 0.5;
            int[,] blocksAboveAverage = imageBlocks.getLogicalBlockMapOfBlocksAboveThreshold((int)averageSumOfChangesSumAbsolute);
            this.regionOfInterestArea = this.combineRegionOfInterestBlocksWhereBothAreOne(this.regionOfInterestArea, blocksAboveAverage);

        }

        /// <summary>
        /// Cellwise AND of two maps into a new array: only cells equal to 1 in both become 1, so
        /// labels above 1 are dropped.
        /// </summary>
        private int[,] combineRegionOfInterestBlocksWhereBothAreOne(int[,] one, int[,] two)
        {
            int[,] combined = new int[numberOfVerticalBlocks, numberOfHorizontalBlocks];

            for (int i = 0; i < numberOfVerticalBlocks; i++)
            {
                for (int j = 0; j < numberOfHorizontalBlocks; j++)
                {
                    if (one[i, j] == 1 && two[i, j] == 1)
                    {
                        combined[i, j] = 1;
                    }
                }
            }

            return combined;

        }
        /// <summary>
        /// Per-block run counter, updated in place: a block above threshold adds 1 and any other
        /// value resets it to 0. Example: above, above, below, above gives 1, 2, 0, 1.
        /// </summary>
        private int[,] sumAboveAverageBlocks(int[,] currentSum, int[,] toBeAdded)
        {
            for (int i = 0; i < numberOfVerticalBlocks; i++)
            {
                for (int j = 0; j < numberOfHorizontalBlocks; j++)
                {
                    if (toBeAdded[i, j] == 1)
                    {
                        currentSum[i, j]++;
                    }
                    else
                    {
                        currentSum[i, j] = 0;
                    }
                }
            }
            return currentSum;
        }

        /// <summary>
        /// Builds a new 0/1 map marking the cells whose count is at or above the threshold.
        /// </summary>
        private int[,] makeBlocksIntoOneAndZeros(int[,] blocks, int threshold)
        {
            int[,] blocksInZeroAndOnes = new int[numberOfVerticalBlocks, numberOfHorizontalBlocks];
            for (int i = 0; i < numberOfVerticalBlocks; i++)
            {
                for (int j = 0; j < numberOfHorizontalBlocks; j++)
                {
                    if (blocks[i, j] >= threshold)
                    {
                        blocksInZeroAndOnes[i, j] = 1;
                    }
                }
            }
            return blocksInZeroAndOnes;
        }

        /// <summary>
        /// Text dump of the map: one line per row, with values separated by spaces.
        /// </summary>
        public String toString()
        {
            String toReturn = "";
            for (int i = 0; i < this.numberOfVerticalBlocks; i++)
            {
                for (int j = 0; j < this.numberOfHorizontalBlocks; j++)
                {
                    toReturn = toReturn + regionOfInterestArea[i, j].ToString() + " ";
                }
                toReturn += Environment.NewLine;
            }
            return toReturn;
        }

        /// <summary>
        /// Returns the largest value in the map, which is the highest area label, or 0 for an empty
        /// map.
        /// </summary>
        public int findMaximumNumberInROI()
        {
            int maximum = 0;
            for (int i = 0; i < this.numberOfVerticalBlocks; i++)
            {
                for (int j = 0; j < this.numberOfHorizontalBlocks; j++)
                {
                    if (this.regionOfInterestArea[i, j] > maximum)
                    {
                        maximum = this.regionOfInterestArea[i, j];
                    }
                }
            }
            return maximum;
        }

        /// <summary>
        /// Returns the smallest positive value in the map, or 999999 when no cell is positive.
        /// </summary>
        public int findMinimumNumberInROIExcludingZero()
        {
            int minimum = 999999;
            for (int i = 0; i < this.numberOfVerticalBlocks; i++)
            {
                for (int j = 0; j < this.numberOfHorizontalBlocks; j++)
                {
                    if (this.regionOfInterestArea[i, j] < minimum && this.regionOfInterestArea[i, j] > 0)
                    {
                        minimum = this.regionOfInterestArea[i, j];
                    }
                }
            }
            return minimum;
        }

        /// <summary>
        /// Maps each nonzero value (an area label) to the number of cells that carry it.
        /// </summary>
        public Dictionary<int, int> getROIAreaCounts()
        {
            Dictionary<int, int> hashmap = new Dictionary<int, int>();
            for (int i = 0; i < this.numberOfVerticalBlocks; i++)
            {
                for (int j = 0; j < this.numberOfHorizontalBlocks; j++)
                {
                    if (this.regionOfInterestArea[i, j] != 0)
                    {
                        if (hashmap.ContainsKey(this.regionOfInterestArea[i, j]))
                        {
                            int fromHashmap = hashmap[this.regionOfInterestArea[i, j]];
                            fromHashmap++;
                            hashmap[this.regionOfInterestArea[i, j]] = fromHashmap;
                        }
                        else
                        {
                            hashmap[this.regionOfInterestArea[i, j]] = 1;
                        }
                    }
                }
            }
            return hashmap;
        }

        /// <summary>
        /// Cells whose label is a key become 1 and all other nonzero cells become 0, merging every
        /// kept area into one region; the dictionary values are not read.
        /// </summary>
        public void makeROIIntoOneAndZerosBasedOnKeysInHashmap(Dictionary<int, int> dict)
        {
            for (int i = 0; i < this.numberOfVerticalBlocks; i++)
            {
                for (int j = 0; j < this.numberOfHorizontalBlocks; j++)
                {
                    if (this.regionOfInterestArea[i, j] != 0)
                    {
                        if (dict.ContainsKey(this.regionOfInterestArea[i, j]))
                        {
                            this.regionOfInterestArea[i, j] = 1;
                        }
                        else
                        {
                            this.regionOfInterestArea[i, j] = 0;
                        }
                    }
                }
            }
        }

    }
}
