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
        /// Frames of the phone's camera stand-in at 15 a second: a scene whose total brightness rises and
        /// falls at the given rate (compressions per minute); rate 0 is a still scene.
        /// </summary>
        private static List<int> Run(int ratePerMinute, double seconds)
        {
            var finder = new FrequencyFinder();
            var reports = new List<int>();
            finder.CompressionRateUpdated += (s, rate) => reports.Add(rate);
            var clock = Stopwatch.StartNew();
            for (int frame = 0; clock.Elapsed.TotalSeconds < seconds; frame++)
            {
                var image = PhoneHost.Camera.Frame(ratePerMinute, clock.Elapsed.TotalSeconds);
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
