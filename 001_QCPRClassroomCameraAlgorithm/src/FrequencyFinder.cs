using System;

namespace QCPRClassroom.CameraAlgorithm
{
    /// <summary>
    /// Turns a stream of 640x480 luminance frames into a compression rate reported about every 500
    /// ms. Returns 0 for no motion or warm-up, and -1 when no rate can be given.
    /// </summary>
    public class FrequencyFinder
    {
        private int width, height;
        private int absoluteDifferenceThreshold = 20;
        private ImageblockCollection imageblockCollection;
        private RegionOfInterest regionOfInterest;
        private int[][] differenceImagesArray;
        private int imageNumberCounter;
        private int[] previousLuminanceValues;
        private Analyzer analyzer;
        private DateTime startTime;
        private int ROIblockSize;
        private int numberOfTimesRun;

        public event EventHandler<int> CompressionRateUpdated = (a, b) => { };

        public FrequencyFinder()
        {
            this.height = 480;
            this.width = 640;
            this.ROIblockSize = 50;
            this.imageblockCollection = new ImageblockCollection(this.width, this.height, this.ROIblockSize);
            this.regionOfInterest = new RegionOfInterest(this.imageblockCollection.getNumberOfVerticalBlocks(), this.imageblockCollection.getNumberOfHorizontalBlocks());
            this.analyzer = new Analyzer();

            // Twenty buffers hold the difference images for one window. When more frames arrive,
            // the last buffer is overwritten again and again.
            this.differenceImagesArray = new int[20][];
            for (int i = 0; i < 20; i++)
            {
                this.differenceImagesArray[i] = new int[this.width * this.height];
            }

            this.previousLuminanceValues = new int[this.width * this.height];
            this.startTime = DateTime.Now;
        }

        /// <summary>
        /// Expects at least width*height bytes, one luminance byte per pixel. Any exception is
        /// swallowed, so a bad frame is simply dropped.
        /// </summary>
        public void ImageAquired(byte[] image)
        {
	        try
	        {
                if (image.Length == 0)
                {
                    return;
                }

                // First we have to find the difference
                this.calculateDifferenceImage(image);

                double millisecondsElapsed = DateTime.Now.Subtract(this.startTime).TotalMilliseconds;


                if (millisecondsElapsed >= 500.0)
                {
                    this.startTime = DateTime.Now;

                    // Start the whole algorithm
                    int freq = this.FindFrequency(this.differenceImagesArray, (long)millisecondsElapsed, this.imageNumberCounter - 1);
                    CompressionRateUpdated?.Invoke(this, freq);
                    this.imageNumberCounter = 0;
                }
	        }
	        catch (Exception)
	        {

	        }
        }

        /// <summary>
        /// This method calculates the difference between a new image and a previous image. It then checks if this 
        /// difference is above a threshold. All differences above the threshold is then extracted and saved in the 
        /// differenceImage in the corresponding position.
        /// </summary>
        /// <param name="data">The entire image as a byte-array</param>
        private void calculateDifferenceImage(byte[] data)
        {
            // The first frame is compared against a previous image of all zeros, so it shows up as
            // a large change.
            int[] differenceImage = this.differenceImagesArray[this.imageNumberCounter];
            int difference = 0;
            int luminance = 0;
            int accumulatedLuminance = 0;
            for (int i = 0; i < differenceImage.Length; i++)
            {
                luminance = (int)data[i] & 0xFF;
                difference = luminance - this.previousLuminanceValues[i];
                accumulatedLuminance = accumulatedLuminance + difference;
                this.previousLuminanceValues[i] = luminance;

                // See if above absoluteDifferenceThreshold
                if (Math.Abs(difference) > this.absoluteDifferenceThreshold)
                {
                    differenceImage[i] = difference;
                }
                else
                {
                    differenceImage[i] = 0;
                }
            }

            // Keep track of the number of images we have calculated the difference for 
            if (this.imageNumberCounter < this.differenceImagesArray.Length - 1)
            {
                this.imageNumberCounter++;
            }
        }

        private int FindFrequency(int[][] differences, long timeUsedToReceiveLastImages, int imagesToCheck)
        {
            try
            {
                // Keep track of how long it takes to receive the last number of images
                this.imageblockCollection.addTimePart(timeUsedToReceiveLastImages);

                // The number of samples in the stitched curve: the older stored windows plus this
                // window. The oldest stored window is left out because adding it now would push it
                // out of the history.
                int numberOfImagesInCurrentSignal = this.imageblockCollection.getSumOfChangesLengthExcludingLast() + imagesToCheck;

                // Calculate the FPS
                double framesPerMillisecond = numberOfImagesInCurrentSignal / (this.imageblockCollection.getTotalTimeForLastImages() / 1000.0);
                GlobalVariables.GlobalFPS = framesPerMillisecond;

                this.numberOfTimesRun++;

                // Go through the incoming images. Add the "timeDifference" number of new images to each block in 
                // a list and then sum all the difference values. This gives an amplitude curve
                for (int i = 0; i < imagesToCheck; i++)
                {
                    this.imageblockCollection.calculateSumOfChangesInBlocks(differences[i], numberOfImagesInCurrentSignal);
                }

                // Calculate the sum of changes in each image block for the appropriate number of images in the last signals
                this.imageblockCollection.calculateSumOfChangesSumForAllBlocks(imagesToCheck);

                // Calculate where in the frame, the ROI is
                RegionOfInterest.RegionOfInterestCalculatedResult result = this.regionOfInterest.calculateRegionOfInterest(this.imageblockCollection);

                int[] imageAmplitude;

                if (result.RegionOfInterestEstablished)
                {
                    // Check if there are more than one ROI-area 
                    if (result.MoreThanOneROIAreaFound)
                    {
                        if (RegionOfInterestHelper.determineWhichROIAreasToUse(this.regionOfInterest, this.imageblockCollection, framesPerMillisecond, numberOfImagesInCurrentSignal))
                        {
                            imageAmplitude = this.imageblockCollection.getSumOfChangesUsingRegionOfInterest(this.regionOfInterest.getRegionOfInterest(), imagesToCheck);
                        }
                        else
                        {
                            imageAmplitude = this.imageblockCollection.getSumOfChanges(imagesToCheck);
                        }
                    }
                    else // Use the only region of interest
                    {
                        imageAmplitude = this.imageblockCollection.getSumOfChangesUsingRegionOfInterest(this.regionOfInterest.getRegionOfInterest(), imagesToCheck);
                    }
                }
                else // Otherwise fill it with all the amplitudes anyway (but they are meaningless in reality)
                {
                    imageAmplitude = this.imageblockCollection.getSumOfChanges(imagesToCheck);
                }

                // This override removes the ROI by setting it to the entire image
                imageAmplitude = this.imageblockCollection.getSumOfChanges(imagesToCheck);

                this.imageblockCollection.addToSumOfChangesPart(imageAmplitude);

                imageAmplitude = this.imageblockCollection.getCompleteSumOfChanges();

                // An average absolute change below 200 per sample means no meaningful motion, so 0
                // is reported.
                if (Utils.absSum(imageAmplitude) < imageAmplitude.Length * 200)
                {
                    // Then set the frequency report to zero as nothing is happening
                    return 0; // Give it time to update filtering
                }

                // Waits for six windows, roughly 3 s, so the stitched curve is long enough for the
                // FFT.
                if (this.numberOfTimesRun < 6)
                {
                    return 0;
                }

                Analyzer.Result freqResult = this.analyzer.EstimateFrequencyByUsingFFT(imageAmplitude, framesPerMillisecond);

                int frequency = (int)freqResult.Frequency;

                if (freqResult.NoDistinctFrequencyFound)
                {
                    return -1;
                }

                if (freqResult.Frequency <= 0)
                {
                    return -1;
                }

                return frequency;
            }
            catch (Exception)
            {
                return -1;
            }
        }
    }
}
