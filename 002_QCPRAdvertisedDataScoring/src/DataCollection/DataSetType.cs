/*
 * Data set kinds; the members after DataSetScoring continue from 0x000A, giving 11, 12 and 13, and
 * Unknown is 0.
 */
using System;

namespace QCPR.AdvertisedData.Scoring.DataCollection
{
    [Serializable, Flags]
    public enum DataSetType
    {
        DataSetScoring = 0x000A,
        DataSetStatistics,
        DeviceInfo,
        DataSetUid,
        Unknown = 0x0000 // 0, Setting violation of bounds
    }
}
