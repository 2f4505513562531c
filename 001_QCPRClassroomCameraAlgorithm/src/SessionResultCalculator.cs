/*
 * Merges per-signal lists of Compression entries into one timeline and derives session totals from
 * it. Each inner list rewrites the rates of the latest entries and appends one new entry. If more
 * than 14 entries result, short bursts above 40 are zeroed, the first steady run sets the time to
 * first compression, and every entry above 40 adds its interval to the compression time and count.
 * The arithmetic treats Mse as milliseconds and Rate as a per-minute value.
 */
using System;
using System.Collections.Generic;

namespace QCPRClassroom.CameraAlgorithm
{
    public static class SessionResultCalculator
    {
        public static SessionResult CalculateResult(List<List<Compression>> allCompressions)
        {

            // -1 stays when no steady run is found; handsOffTime is never changed here and is
            // passed on as 0.
            double secondsToFirstCompression = -1;
            double handsOffTime = 0;
            double totalCompressionTime = 0;
            double totalTimeWithUnknownRate = 0;

            double averageCompressionRateIncludesOnlyFramesAboveZero = 0;
            double totalNumberOfCompressions = 0;
            
            
            List<Compression> allSignalsCombined = new List<Compression>();

            if (allCompressions.Count > 0)
            {
                for (int i = 0; i <= allCompressions.Count - 1; i += 1)
                {
                    
                    int sameRateInARow = allCompressions[i].Count;
                    if (allCompressions[i].Count == 1)
                    {
                        
                        allSignalsCombined.Add(allCompressions[i][0]);
                    }
                    else
                    {
                        
                        // An inner list of c entries puts its first c − 1 rates onto the last c −
                        // 1 entries already combined and appends its final entry. Example: with 5
                        // combined, a list of 3 sets the rates at indexes 3 and 4 from elements 0
                        // and 1, and element 2 becomes index 5. When too few entries exist, the
                        // index goes negative and the swallowed exception skips that update.
                        for (int j = 0; j <= allCompressions[i].Count - 1; j += 1)
                        {
                           
                            try
                            {
                                if (j == allCompressions[i].Count - 1)
                                {
                                    
                                    allSignalsCombined.Add(allCompressions[i][j]);
                                    continue;
                                }
                            }
                            catch (System.Exception)
                            {
                            }
                            //only change the latter rates, as the first one is added earlier
                            try
                            {
                                int toChange = allSignalsCombined.Count - allCompressions[i].Count + j + 1;
                                allSignalsCombined[toChange].Rate = allCompressions[i][j].Rate;
                            }
                            catch (System.Exception)
                            {
                            }
                        }

                    }
                }

                // With 14 entries or fewer, every result keeps its starting value.
                if (allSignalsCombined.Count > 14)
                {
                    // An entry above 40 right after one below 40 is zeroed when any of the next
                    // four is below 40; the loop bound keeps j + 4 inside the list. A rate of
                    // exactly 40 counts as neither.
                    for (int j = 1; j <= allSignalsCombined.Count - 1 - 4; j += 1)
                    {
                        if (allSignalsCombined[j].Rate > 40 && allSignalsCombined[j - 1].Rate < 40)
                        {
                            if ((allSignalsCombined[j + 1].Rate < 40) || (allSignalsCombined[j + 2].Rate < 40) ||
                                (allSignalsCombined[j + 3].Rate < 40) || (allSignalsCombined[j + 4].Rate < 40))
                            {
                                allSignalsCombined[j].Rate = 0;
                            }
                        }

                    }
                    int compressionsInARowBegun = 0;
                    // The start is the first j from 1 with rate above 40 whose next twelve rates
                    // each differ from it by less than 30; the counter then blocks later matches.
                    // Example: Mse 4500 gives (4500 − 1500) / 1000 = 3.0 seconds.
                    for (int j = 1; j <= allSignalsCombined.Count - 1 - 12; j += 1)
                    {
                        if (compressionsInARowBegun == 0 && allSignalsCombined[j].Rate > 40)
                        {

                            if (Math.Abs(allSignalsCombined[j + 1].Rate - allSignalsCombined[j].Rate) < 30 &&
                                Math.Abs(allSignalsCombined[j + 2].Rate - allSignalsCombined[j].Rate) < 30 &&
                                Math.Abs(allSignalsCombined[j + 3].Rate - allSignalsCombined[j].Rate) < 30 &&
                                Math.Abs(allSignalsCombined[j + 4].Rate - allSignalsCombined[j].Rate) < 30 &&
                                Math.Abs(allSignalsCombined[j + 5].Rate - allSignalsCombined[j].Rate) < 30 &&
                                Math.Abs(allSignalsCombined[j + 6].Rate - allSignalsCombined[j].Rate) < 30 &&
                                Math.Abs(allSignalsCombined[j + 7].Rate - allSignalsCombined[j].Rate) < 30 &&
                                Math.Abs(allSignalsCombined[j + 8].Rate - allSignalsCombined[j].Rate) < 30 &&
                                Math.Abs(allSignalsCombined[j + 9].Rate - allSignalsCombined[j].Rate) < 30 &&
                                Math.Abs(allSignalsCombined[j + 10].Rate - allSignalsCombined[j].Rate) < 30 &&
                                Math.Abs(allSignalsCombined[j + 11].Rate - allSignalsCombined[j].Rate) < 30 &&
                                Math.Abs(allSignalsCombined[j + 12].Rate - allSignalsCombined[j].Rate) < 30)
                            {
                                secondsToFirstCompression =
                                    (allSignalsCombined[j].Mse - 1500) / 1000.0;
                                compressionsInARowBegun++;
                            }
                        }
                    }

                    totalNumberOfCompressions = 0;

                    int compressionsInARowBegun2 = 0;

                    // Each entry above 40 adds the gap since the previous entry to the compression
                    // time, and rate × gap / 60 to the count, both in millisecond units until the
                    // divisions below. Example: rate 120 over a 500 gap gives 1000, which is one
                    // compression after dividing by 1000.
                    for (int j = 1; j <= allSignalsCombined.Count - 1; j += 1)
                    {
                        Compression compression = allSignalsCombined[j];
                        if (compression.Rate > 40)
                        {
                            compressionsInARowBegun2++;
                            int msBetweenPreviousCompression = compression.Mse -
                                                               allSignalsCombined[j - 1].Mse;
                            totalCompressionTime += msBetweenPreviousCompression;

                            double numberOfCompressions =
                                (compression.Rate * msBetweenPreviousCompression / 60.0);
                            totalNumberOfCompressions += numberOfCompressions;
                        }
                    }

                    totalNumberOfCompressions /= 1000.0;
                    totalCompressionTime /= 1000.0;
                    // Time with unknown rate is the last entry's time in seconds minus the
                    // compression time.
                    totalTimeWithUnknownRate =
                        allSignalsCombined[allSignalsCombined.Count - 1].Mse /
                        1000.0;
                    totalTimeWithUnknownRate = totalTimeWithUnknownRate - totalCompressionTime;
                    // Average per minute: for example, 30 compressions over 15 seconds give 120.
                    // The average stays 0 when no compression time was counted.
                    if (totalCompressionTime > 0)
                    {
                        averageCompressionRateIncludesOnlyFramesAboveZero =
                            totalNumberOfCompressions / totalCompressionTime * 60.0;
                    }
                }

            }

            return new SessionResult(secondsToFirstCompression, handsOffTime, totalCompressionTime, totalTimeWithUnknownRate,
                averageCompressionRateIncludesOnlyFramesAboveZero, totalNumberOfCompressions);
        }
    }
}
