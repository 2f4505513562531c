/*
 * Tiles a frame into a grid of Imageblocks and aggregates their per-frame change sums. Per window,
 * calculateSumOfChangesInBlocks runs once per difference image, then
 * calculateSumOfChangesSumForAllBlocks, and only after that do the averaging and map methods see
 * fresh LastCalculatedSumOfChangesSum values. Per-window amplitude arrays and their durations are
 * kept in two lists capped at six entries each. getCompleteSumOfChanges and
 * getTotalTimeForLastImages expose those lists as one signal spanning up to six windows.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace QCPRClassroom.CameraAlgorithm
{
    public class ImageblockCollection
    {
        private Imageblock[,] imageBlocks;
        private int blockSize;
        private int imageHeight, imageWidth;
        private int numberOfHorizontalBlocks;
        private int numberOfVerticalBlocks;
        /// <summary>
        /// Edge blocks may be smaller than blockSize; these hold their width and height.
        /// </summary>
        private int lastHorizontalBlocksize;
        private int lastVerticalBlocksize;
        /// <summary>
        /// One amplitude array per processing window, oldest first, capped at six.
        /// </summary>
        private List<int[]> sumOfChangesParts;
        /// <summary>
        /// Elapsed milliseconds per window, oldest first, capped at six, matching the windows kept
        /// in sumOfChangesParts.
        /// </summary>
        private List<long> timeParts;

        public ImageblockCollection(int imageWidth, int imageHeight, int blockSize)
        {
            this.blockSize = blockSize;
            this.imageHeight = imageHeight;
            this.imageWidth = imageWidth;
            this.sumOfChangesParts = new List<int[]>();
            this.timeParts = new List<long>();

            // Calculate how many blocks we get into each direction and the size of the last block in each direction
            this.calculateNumberOfBlocks();

            // Instanciate the array
            imageBlocks = new Imageblock[numberOfVerticalBlocks, numberOfHorizontalBlocks];

            // Create all the image blocks
            this.createBlocks();
        }

        private void calculateNumberOfBlocks()
        {
            // Horizontal first
            int[] horizontal = this.getNumberOfBlocksInOneDirectionAndLastBlockSize(this.imageWidth);
            this.numberOfHorizontalBlocks = horizontal[0];
            this.lastHorizontalBlocksize = horizontal[1];

            // Then the vertical
            int[] vertical = this.getNumberOfBlocksInOneDirectionAndLastBlockSize(this.imageHeight);
            this.numberOfVerticalBlocks = vertical[0];
            this.lastVerticalBlocksize = vertical[1];
        }

        /// <summary>
        /// Takes the row index first, then the column.
        /// </summary>
        public Imageblock getImageblock(int y, int x)
        {
            return this.imageBlocks[y , x];
        }

        /// <summary>
        /// Integer mean over every block, so fractions are dropped; it reads the values from the
        /// last calculateSumOfChangesSumForAllBlocks call.
        /// </summary>
        public int getAverageSumOfChangesSum()
        {
            var totalSum = 0;
            for (int i = 0; i < this.numberOfVerticalBlocks; i++)
            {
                for (int j = 0; j < this.numberOfHorizontalBlocks; j++)
                {
                    totalSum = totalSum + imageBlocks[i, j].LastCalculatedSumOfChangesSum;
                }
            }

            return totalSum / (this.numberOfHorizontalBlocks * this.numberOfVerticalBlocks);
        }

        /// <summary>
        /// Averages only blocks strictly above the threshold and returns 0 when none qualify,
        /// avoiding division by zero.
        /// </summary>
        public int getAverageSumOfChangesSumWithThreshold(int threshold)
        {
            var totalSum = 0;
            var numHighSumOfChanges = 0;
            for (int i = 0; i < this.numberOfVerticalBlocks; i++)
            {
                for (int j = 0; j < this.numberOfHorizontalBlocks; j++)
                {
                    int amp = imageBlocks[i, j].LastCalculatedSumOfChangesSum;
                    if (amp > threshold)
                    {
                        totalSum += amp;
                        numHighSumOfChanges++;
                    }
                }
            }

            if (numHighSumOfChanges == 0)
            {
                return 0;
            }

            return totalSum / numHighSumOfChanges;
        }

        /// <summary>
        /// Cells are 1 for blocks strictly above the threshold and 0 otherwise, in the same row and
        /// column layout as the block grid.
        /// </summary>
        public int[,] getLogicalBlockMapOfBlocksAboveThreshold(int threshold)
        {
            int[,] logicalMap = new int[this.numberOfVerticalBlocks, this.numberOfHorizontalBlocks];
            for (int i = 0; i < this.numberOfVerticalBlocks; i++)
            {
                for (int j = 0; j < this.numberOfHorizontalBlocks; j++)
                {
                    if (this.imageBlocks[i, j].LastCalculatedSumOfChangesSum > threshold)
                    {
                        logicalMap[i, j] = 1;
                    }
                }
            }

            return logicalMap;
        }

        public void calculateSumOfChangesSumForAllBlocks(int numberOfFramesToUseInCalculation)
        {
            for (int i = 0; i < this.numberOfVerticalBlocks; i++)
            {
                for (int j = 0; j < this.numberOfHorizontalBlocks; j++)
                {
                    this.imageBlocks[i, j].calculateSumOfChangesSum(numberOfFramesToUseInCalculation);
                }
            }
        }

        /// <summary>
        /// Sums, frame by frame, the newest framesToUse signed sums of every block marked 1. The
        /// loop sizes come from the map, so the map must not be larger than the block grid.
        /// </summary>
        public int[] getSumOfChangesUsingRegionOfInterest(int[,] regionOfInterest, int framesToUse)
        {
            var sumOfChanges = new int[framesToUse];

            int verticalNumberOfBlocks, horizontalNumberOfBlocks;

            verticalNumberOfBlocks = regionOfInterest.GetLength(0);
            horizontalNumberOfBlocks = regionOfInterest.GetLength(1);

            for (int i = 0; i < verticalNumberOfBlocks; i++)
            {
                for (int j = 0; j < horizontalNumberOfBlocks; j++)
                {
                    if (regionOfInterest[i, j] == 1) // Included in ROI (region of interest)
                    {
                        int[] imageBlockSumOfChanges = this.imageBlocks[i, j].getSumOfChangesList(framesToUse);

                        // Now add the sum of this block to the SumOfChanges
                        for (int k = 0; k < imageBlockSumOfChanges.Length; k++)
                        {
                            sumOfChanges[k] = sumOfChanges[k] + imageBlockSumOfChanges[k];
                        }
                    }
                }
            }

            return sumOfChanges;
        }

        /// <summary>
        /// This method gets the summed amplitude of all the blocks in regions with a similar area as spectified with the regionOfInterestAreaNumber 
        /// as given in the input (each block has an area, and blocks close to each other will have an equal area number)
        /// </summary>
        /// <param name="regionOfInterest"></param>
        /// <returns></returns>
        public int[] getSumOfChangesUsingRegionOfInterestAreaNumber(int[,] regionOfInterest, int regionOfInterestAreaNumber, int numberOfImagesInCurrentSignal)
        {
            // Get the number of image blocks vertically and horizontally
            int verticalNumberOfBlocks, horizontalNumberOfBlocks;
            int[] sumOfChanges;
            horizontalNumberOfBlocks = regionOfInterest.GetLength(1);
            verticalNumberOfBlocks = regionOfInterest.GetLength(0);
            // The result length follows block [0,0]'s history count, and each matching block
            // contributes numberOfImagesInCurrentSignal entries from index 0. That count must not
            // exceed the history length of any matching block.
            sumOfChanges = new int[imageBlocks[0, 0].getNumberOfHistoricChangesSums()];
            for (int i = 0; i < verticalNumberOfBlocks; i++)
            {
                for (int j = 0; j < horizontalNumberOfBlocks; j++)
                {
                    if (regionOfInterest[i, j] == regionOfInterestAreaNumber) // Included in the region of interest being specified
                    {
                        int[] imageBlockSumOfChanges = this.imageBlocks[i, j].getSumOfChangesList(numberOfImagesInCurrentSignal);

                        // Now add the sum of this block to the SumOfChanges
                        for (int k = 0; k < imageBlockSumOfChanges.Length; k++)
                        {
                            sumOfChanges[k] = sumOfChanges[k] + imageBlockSumOfChanges[k];
                        }
                    }
                }
            }

            return sumOfChanges;
        }

        /// <summary>
        /// Total number of frames across the stored window parts, up to six windows' worth.
        /// </summary>
        public int getImageCount()
        {
            var sum = 0;
            for (int j = 0; j < this.sumOfChangesParts.Count; j++)
            {
                sum += this.sumOfChangesParts[j].Length;
            }

            return sum;
        }

        /// <summary>
        /// Each block contributes getImageCount() newest sums, so every block's history must hold
        /// at least that many entries.
        /// </summary>
        public int[] getSumOfChanges()
        {
            var sumOfChanges = new int[imageBlocks[0, 0].getNumberOfHistoricChangesSums()];
            for (int i = 0; i < numberOfVerticalBlocks; i++)
            {
                for (int j = 0; j < numberOfHorizontalBlocks; j++)
                {
                    int[] imageBlockSumOfChanges = this.imageBlocks[i, j].getSumOfChangesList(this.getImageCount());

                    // Now add the sum of this block to the complete sum of changes array that can be returned as the amplitude of an image.
                    for (int l = 0; l < imageBlockSumOfChanges.Length; l++)
                    {
                        sumOfChanges[l] = sumOfChanges[l] + imageBlockSumOfChanges[l];
                    }
                }
            }

            return sumOfChanges;
        }

        /// <summary>
        /// Frame-by-frame signed total over the entire grid for the newest numberOfFrames frames.
        /// </summary>
        public int[] getSumOfChanges(int numberOfFrames)
        {
            var sumOfChanges = new int [numberOfFrames];
            for (int i = 0; i < numberOfVerticalBlocks; i++)
            {
                for (int j = 0; j < numberOfHorizontalBlocks; j++)
                {
                    int[] imageBlockSumOfChanges = this.imageBlocks[i, j].getSumOfChangesList(numberOfFrames);

                    // Now add the sum of this block to the complete sum of changes array that can be returned as the amplitude of an image.
                    for (int l = 0; l < imageBlockSumOfChanges.Length; l++)
                    {
                        sumOfChanges[l] = sumOfChanges[l] + imageBlockSumOfChanges[l];
                    }
                }
            }

            return sumOfChanges;
        }

        private void createBlocks()
        {
            for (int i = 0; i < this.numberOfVerticalBlocks; i++)
            {
                for (int j = 0; j < this.numberOfHorizontalBlocks; j++)
                {
                    // Determine what size this particular block should have
                    int vertical = blockSize;
                    if (i == numberOfVerticalBlocks - 1)
                    {
                        vertical = lastVerticalBlocksize;
                    }

                    // The row count passed in becomes the number of range pairs, so bottom-row
                    // blocks get fewer rows when the height is not a multiple of blockSize.
                    Imageblock block = new Imageblock(j, i, vertical);

                    // Two ranges for each line in the block are always needed as we work with a one-dimensional array
                    int horizontal = (j == numberOfHorizontalBlocks - 1 ? lastHorizontalBlocksize : blockSize);
                    block.fillRanges(imageWidth, imageHeight, horizontal, blockSize);

                    // Add the completed block to the array
                    imageBlocks[i, j] = block;
                }
            }

            // Done, now we have an array of blocks to work with
        }

        /// <summary>
        /// Every block receives the same difference image and trims its own history to
        /// numberOfImagesInCurrentSignal.
        /// </summary>
        public void calculateSumOfChangesInBlocks(int[] differenceImage, int numberOfImagesInCurrentSignal)
        {
            // Go through the incoming images
            for (int i = 0; i < this.numberOfVerticalBlocks; i++)
            {
                for (int j = 0; j < this.numberOfHorizontalBlocks; j++)
                {
                    imageBlocks[i, j].calculateSumOfChangesInBlock(differenceImage, numberOfImagesInCurrentSignal);
                }
            }

            return;
        }

        /// <summary>
        /// Returns [count, last size]. Example: 640 with size 50 gives 12 full blocks and 40 left,
        /// so [13, 40]; 480 gives [10, 30]. An exact multiple such as 100 gives [2, 50], and 0
        /// gives [0, 50].
        /// </summary>
        private int[] getNumberOfBlocksInOneDirectionAndLastBlockSize(int lengthOfDirection)
        {
            var returnData = new int[2];
            var lastSize = blockSize;
            var numberOfBlocks = 0;
            while (lengthOfDirection > 0)
            {
                if (lengthOfDirection < this.blockSize)
                {
                    lastSize = lengthOfDirection;
                    lengthOfDirection = 0;
                }
                else
                {
                    lengthOfDirection = lengthOfDirection - blockSize;
                }

                numberOfBlocks++;
            }

            returnData[0] = numberOfBlocks;
            returnData[1] = lastSize;
            return returnData;
        }

        /// <summary>
        /// Keeps the newest six windows by dropping the oldest after each addition.
        /// </summary>
        public void addToSumOfChangesPart(int[] newSumOfChangesPart)
        {
             this.sumOfChangesParts.Add(newSumOfChangesPart);
            if (this.sumOfChangesParts.Count() > 6) // Remove
            {
                this.sumOfChangesParts.RemoveAt(0);
            }
        }

        public void addTimePart(long timePart)
        {
            this.timeParts.Add(timePart);
           if (this.timeParts.Count() > 6) // Remove
           {
               this.timeParts.RemoveAt(0);
           }
        }

        /// <summary>
        /// Sum of the stored window durations; the frame rate is computed over this span.
        /// </summary>
        public long getTotalTimeForLastImages()
        {
            long sum = 0;
            for (int i = 0; i < this.timeParts.Count(); i++)
            {
                sum += this.timeParts[i];
            }

            return sum;
        }

        /// <summary>
        /// Concatenates the stored parts, oldest first, into one amplitude signal sized by
        /// getImageCount().
        /// </summary>
        public int[] getCompleteSumOfChanges()
        {
            int counter = 0;

            int[] sumOfChanges = new int[this.getImageCount()];

            foreach (int[] part in this.sumOfChangesParts)
            {
                foreach (int partValue in part)
                {
                    sumOfChanges[counter] = partValue;
                    counter++;
                }
            }

            return sumOfChanges;
        }

        /// <summary>
        /// Skips index 0, the oldest part. When six parts are stored, that is the one the next
        /// addToSumOfChangesPart drops, so adding the new window's frame count gives the length the
        /// concatenated signal will have.
        /// </summary>
        public int getSumOfChangesLengthExcludingLast()
        {
            int sum = 0;
            if (this.sumOfChangesParts.Count > 0)
            {
                for (int i = 1; i < this.sumOfChangesParts.Count; i++)
                {
                    sum += this.sumOfChangesParts[i].Length;
                }
            }

            return sum;
        }

        /// <summary>
        /// One text line per block row, each listing the absolute sum of every block's newest
        /// frames, counted by the last stored part's length; empty when no parts exist.
        /// </summary>
        public string ToString()
        {
            var result = "";
            if (sumOfChangesParts.Count() == 0)
            {
                return result;
            }

            for (int i = 0; i < this.numberOfVerticalBlocks; i++)
            {
                for (int j = 0; j < this.numberOfHorizontalBlocks; j++)
                {
                    int[] relevantList = this.imageBlocks[i, j].getSumOfChangesList(this.sumOfChangesParts.Last().Length);
                    result += Utils.absSum(relevantList) + " ";
                }

                result += Environment.NewLine;
            }

            return result;
        }

        public int getNumberOfHorizontalBlocks()
        {
            return this.numberOfHorizontalBlocks;
        }

        public int getNumberOfVerticalBlocks()
        {
            return this.numberOfVerticalBlocks;
        }

        /// <summary>
        /// Width of the blocks in the rightmost column, which may be smaller than blockSize.
        /// </summary>
        public int getLastHorizontalBlocksize()
        {
            return this.lastHorizontalBlocksize;
        }

        public int getBlockSize()
        {
            return this.blockSize;
        }
    }
}
