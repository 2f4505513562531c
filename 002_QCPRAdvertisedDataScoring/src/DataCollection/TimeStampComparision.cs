/*
 * Outcome of comparing two time stamps, with implicit values Reset 0, Equal 1 and Newer 2.
 */
using System;

namespace QCPR.AdvertisedData.Scoring.DataCollection
{
    [Serializable]
    internal enum TimeStampComparision
    {
        Reset,
        Equal,
        Newer
    }
}
