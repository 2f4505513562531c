/*
 * Describes one rectangular block of a flattened, row-major grayscale frame as inclusive index
 * ranges, one pair per pixel row. For each frame it sums the signed differences inside those
 * ranges into a bounded history. It can then report the absolute total over recent frames or the
 * newest sums in time order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace QCPRClassroom.CameraAlgorithm
{
    public class Imageblock
    {
        public int XPosition { get; }

        public int YPosition { get; }

        /// <summary>
        /// Pairs of start and end indices, both inclusive; there is one pair per row, so the length
        /// is twice the block's row count.
        /// </summary>
        public int[] Ranges { get; }

        List<int> SumOfChangesHistory { get; }

        public int LastCalculatedSumOfChangesSum { get; set; }

        public Imageblock(int xPosition, int yPosition, int numberOfRangePairs)
        {
            this.XPosition = xPosition;
            this.YPosition = yPosition;
            this.Ranges = new int[numberOfRangePairs * 2];
            this.SumOfChangesHistory = new List<int>();
        }

        public void fillRanges(int imageWidth, int imageHeight, int horizontalBlocksize, int desiredBlocksize)
        {
            int ctr = 0;
            var i = 0;
            while (ctr < this.Ranges.Length)
            {
                // Offsets use the regular grid size even for a narrower last block. Example: width
                // 640, size 50, X=2, Y=1, row 0 gives 100 + 0 + 32000 = 32100, ending at 32149.
                int startRangeIndex = desiredBlocksize * XPosition + (i * imageWidth) + (imageWidth * desiredBlocksize * YPosition);
                int endRangeIndex = startRangeIndex + horizontalBlocksize - 1;
                this.Ranges[ctr] = startRangeIndex;
                this.Ranges[ctr + 1] = endRangeIndex;
                ctr = ctr + 2;
                i++;
            }
        }

        public int calculateSumOfChangesInBlock(int[] differenceImage, int numberOfImagesInCurrentSignal)
        {
            var sum = 0;

            for (int i = 0; i < this.Ranges.Length; i = i + 2)
			{
				for (int j = this.Ranges[i]; j <= this.Ranges[i + 1]; j++)
				{
					sum += differenceImage[j];
				}
			}

            // History is kept oldest first and trimmed from the front to the current signal
            // length.
            this.SumOfChangesHistory.Add(sum);

            // Remember only what is needed
            while (this.SumOfChangesHistory.Count() > numberOfImagesInCurrentSignal)
            {
                this.SumOfChangesHistory.RemoveAt(0);
            }

            return sum;
        }

        public void calculateSumOfChangesSum(int numberOfFramesToUse)
        {
            LastCalculatedSumOfChangesSum = 0;
            var lastIndex = this.SumOfChangesHistory.Count() - 1;
            // The loop includes both ends, so it adds numberOfFramesToUse + 1 entries when enough
            // history exists; with 30 entries and 10 frames it sums indices 29 down to 19.
            var begin = Math.Max((lastIndex - numberOfFramesToUse), 0);
            for (int j = lastIndex; j >= begin; j--)
            {
                this.LastCalculatedSumOfChangesSum += Math.Abs(SumOfChangesHistory[j]);
            }
        }

        public int getNumberOfHistoricChangesSums()
        {
            return SumOfChangesHistory.Count();
        }

        /// <summary>
        /// Returns the newest numberOfFrames sums in chronological order; the history must hold at
        /// least that many entries.
        /// </summary>
        public int[] getSumOfChangesList(int numberOfFrames)
        {
            int[] SumOfChanges = new int[numberOfFrames];
            for (int i = 0; i < SumOfChanges.Length; i++)
            {
                SumOfChanges[SumOfChanges.Length - 1 - i] = this.SumOfChangesHistory[this.SumOfChangesHistory.Count() - 1 - i];
            }

            return SumOfChanges;
        }
    }
}
