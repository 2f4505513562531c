/*
 * Sensor states with explicit codes; an unset SensorState is Unknown, the 0 value.
 */
using System;

namespace QCPR.AdvertisedData.Scoring.DataCollection
{
    [Serializable]
    public enum SensorState
    {        
        Unknown = 0x0000,
        InProgress = 0x000e,
        InActive = 0x000f
    }
}
