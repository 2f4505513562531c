using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using QCPRClassroom.CameraAlgorithm;
using Xunit;

namespace QCPRClassroom.Tests
{
    /// <summary>
    /// 001's camera algorithm fed 640x480 luma frames in real time, as the camera delivers them.
    /// </summary>
    public class FrequencyFinderTests
    {
        /// <summary>
        /// A bright bar anchored to the bottom edge whose top moves up and down at the given rate
        /// (compressions per minute) changes the total brightness of the scene; rate 0 is a still scene.
        /// </summary>
        private static List<int> Run(int ratePerMinute, double seconds)
        {
            var finder = new FrequencyFinder();
            var reports = new List<int>();
            finder.CompressionRateUpdated += (s, rate) => reports.Add(rate);
            var clock = Stopwatch.StartNew();
            for (int frame = 0; clock.Elapsed.TotalSeconds < seconds; frame++)
            {
                double t = clock.Elapsed.TotalSeconds;
                int top = 240 + (int)(60 * Math.Sin(2 * Math.PI * ratePerMinute / 60.0 * t));
                var image = new byte[640 * 480];
                for (int y = 0; y < 480; y++)
                    for (int x = 0; x < 640; x++)
                        image[y * 640 + x] = (byte)(y >= top && x >= 160 && x < 480 ? 235 : 16);
                finder.ImageAquired(image);
                var next = TimeSpan.FromSeconds((frame + 1) / 15.0) - clock.Elapsed;
                if (next > TimeSpan.Zero) Thread.Sleep(next);
            }
            return reports;
        }

        [Fact]
        public void ReportsTheCompressionRateOfAScene()
        {
            var reports = Run(110, 5);

            Assert.InRange(reports.Count, 8, 11);
            Assert.All(reports.GetRange(0, 5), r => Assert.Equal(0, r));
            Assert.InRange(reports[reports.Count - 1], 105, 115);
        }

        [Fact]
        public void StillSceneReportsNoRate()
        {
            // 0 is no motion, -1 no distinct frequency (the first frame differs from the zero image).
            Assert.All(Run(0, 4), r => Assert.InRange(r, -1, 0));
        }
    }
}
