/*
 * Smooths noisy signal readings by keeping a fixed ring of recent values and reporting their
 * median. Slots start at int.MinValue, which sorts first. With 50 slots, the median stays
 * int.MinValue until 25 valid readings have arrived.
 */
using System;

namespace QCPRClassroom.Models
{
    public class RssiCalculator
    {
        private readonly int _numberOfRssiToKeep;
        private readonly int[] _lastRssiValues;
        private int _numberOfStoredRssiValues;
        private readonly int _midPointForMedian;
        private static readonly int _rssiInitValue = int.MinValue;
        public int CalculatedRssi { get; private set; }

        public RssiCalculator(int numberOfRssiToKeep = 50)
        {
            _numberOfRssiToKeep = numberOfRssiToKeep;
            _midPointForMedian = _numberOfRssiToKeep/2;
            _lastRssiValues = new int[_numberOfRssiToKeep];
            for (var i = 0; i < _numberOfRssiToKeep; i++)
            {
                _lastRssiValues[i] = _rssiInitValue;
            }
            CalculatedRssi = _rssiInitValue;
        }

        public void AddRssi(int rssi)
        {
            // Drops readings of zero or above, and readings below -105, without counting them.
            if (rssi >= 0 || rssi < -105) return;

            // Because of the pre-increment, the first reading lands in slot 1. The counter keeps
            // growing while the index wraps modulo the window size.
            _lastRssiValues[++_numberOfStoredRssiValues%_numberOfRssiToKeep] = rssi;
            CalculatedRssi = GetMedianRssi();
        }

        private int GetMedianRssi()
        {
            var orderedRssiValues = (int[]) _lastRssiValues.Clone();
            Array.Sort(orderedRssiValues);
            return orderedRssiValues[_midPointForMedian];
        }

        public bool HasReliableRssiStrongerThan(int lowerThreshold)
        {
            // Needs more readings than slots, such as 51 of 50, so every int.MinValue placeholder
            // has been overwritten. After that, more than half of the slots must exceed the
            // threshold.
            if (_numberOfStoredRssiValues <= _numberOfRssiToKeep) return false;
            var count = 0;
            foreach (var rssi in _lastRssiValues)
            {
                if (rssi > lowerThreshold) count++;
            }

            return count > _midPointForMedian;
        }
    }
}
