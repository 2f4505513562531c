/*
 * Settable identity of a detected sensor: its Bluetooth id, manikin name and type, and raw
 * manufacturer bytes.
 */
using System;

namespace QCPR.AdvertisedData.Scoring.DataCollection
{
    public interface ISensor
    {
        Guid BluetoothUid { get; set; }
        string ManikinName { get; set; }
        ManikinType ManikinType { get; set; }
        byte[] ManufacturerData { get; set; }
    }
}
