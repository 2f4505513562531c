/*
 * Settable state of one sensor sample: manikin and sensor identity, firmware version, first
 * arrival time, first and last time stamps, battery level and sensor state.
 */
using System;
using System.Collections.Generic;
using QCPR.AdvertisedData.Scoring.DataCollection;
using QCPR.AdvertisedData.Scoring.Feedback;

namespace QCPR.AdvertisedData.Scoring.Records.Interfaces
{
    internal interface ISample 
    {
        string ManikinName { get; set; }
        string SensorId { get; set; }
        Version FirmwareVersion { get; set; }
        DateTimeOffset FirstDataReceived { get; set; }
        int FirstTimeStamp { get; set; }  
        int LastTimeStamp { get; set; }
        int BatteryLevel { get; set; }
        SensorState SensorState { get; set; }
        /// <summary>
        /// Pairs each hint with a float; the setter replaces the whole list.
        /// </summary>
        List<KeyValuePair<HintOfImprovement, float>> AllFlawsDescending { get; set; }
    }
}
