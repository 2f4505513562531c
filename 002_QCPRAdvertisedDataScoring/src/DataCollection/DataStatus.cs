/*
 * Status of received data, with explicit values 0 to 5; PartialSample is 0, so an unset DataStatus
 * reads as PartialSample.
 */
using System;

namespace QCPR.AdvertisedData.Scoring.DataCollection
{
    [Serializable, Flags]
    internal enum DataStatus
    {
        PartialSample        = 0, //0x0000
        DuplicateData        = 1, //0x0001
        CompleteSample       = 2, //0x0002
        SensorBecameInactive = 3, //0x0003
        SensorReset          = 4, //0x0004
        Unknown              = 5  //0x0005
    }
}
