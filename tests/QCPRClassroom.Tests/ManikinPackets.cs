using System;
using System.Collections.Generic;
using QCPR.AdvertisedData.Scoring;
using QCPR.AdvertisedData.Scoring.Context;
using QCPR.AdvertisedData.Scoring.DataCollection;
using QCPR.AdvertisedData.Scoring.Feedback;

namespace QCPRClassroom.Tests
{
    /// <summary>
    /// A manikin as the scoring library meets it: its identity and the 20-byte packets it
    /// advertises. Bytes 0-3 are the advertising header, byte 4 the packet type, bytes 5-8 the
    /// timestamp (ms, little-endian), bytes 9-19 the body. The fields hold the manikin's running
    /// totals and the score reductions it computed (255 = not reported).
    /// </summary>
    internal sealed class Manikin : ISensor
    {
        public Manikin(string name) => ManikinName = name;

        public Guid BluetoothUid { get; set; } = Guid.NewGuid();
        public string ManikinName { get; set; }
        public ManikinType ManikinType { get; set; } = ManikinType.LittleAnne;
        public byte[] ManufacturerData { get; set; }

        public int Compressions, DeepCompressions, Ventilations;
        public byte Rate = 110, DepthMm = 55, ReleaseCut, DepthCut, TooFastCut, State = 14, Battery = 80, FirmwareRevision = 165;

        public static byte[] Packet(byte type, uint time, params byte[] body)
        {
            var packet = new byte[20];
            new byte[] { 0x13, 0xFF, 0xCA, 0x01, type }.CopyTo(packet, 0);
            BitConverter.GetBytes(time).CopyTo(packet, 5);
            body.CopyTo(packet, 9);
            return packet;
        }

        /// <summary>
        /// The device-info, scoring and statistics packets of one sample, sharing its timestamp.
        /// </summary>
        public IEnumerable<byte[]> Sample(uint time) => new[]
        {
            // firmware 1.4.2.x, state, battery, then flow-fraction, ventilation-volume, hand-position and pre-ventilation cuts
            Packet(0x0C, time, 1, 4, 2, FirmwareRevision, State, Battery, 0, 0, 0, 0, 0),
            // compressions, of them deep enough, of them leaning (u16 each), rate /min, depth mm, no-flow %, ventilations (u16)
            Packet(0x0A, time, (byte)Compressions, (byte)(Compressions >> 8), (byte)DeepCompressions, (byte)(DeepCompressions >> 8),
                0, 0, Rate, DepthMm, 10, (byte)Ventilations, (byte)(Ventilations >> 8)),
            // compression score, release, depth, too-slow, too-fast and per-set cuts, ventilation score, unused,
            // ventilations of adequate volume (u16), per-set ventilation cut
            Packet(0x0B, time, 90, ReleaseCut, DepthCut, 0, TooFastCut, 0, 100, 0, (byte)Ventilations, (byte)(Ventilations >> 8), 0),
        };
    }

    internal sealed class Cell : IFeedbackCellData
    {
        public Guid? BluetoothDeviceId { get; set; }
        public string SensorId { get; set; }
        public bool FirmwareUpToDate { get; set; }
        public string Name { get; set; }
        public bool MultipleManikinsWithThisName { get; set; }
        public bool AnyActivity { get; set; }
        public HintOfImprovement? HintOfImprovement { get; set; }
        public bool LowBattery { get; set; }
        public SensorState SensorState { get; set; }
        public bool SensorIsTurnedOff { get; set; }
        public FeedbackCellDebugData DebugData { get; set; }
    }

    /// <summary>
    /// A class as the app runs it: a DataManager with the app's profile and 30:2 live feedback, a
    /// grid of three cells, and manikins "01" and "02" that have advertised, at time 1000, the 100
    /// compressions earlier users left on them.
    /// </summary>
    internal sealed class Classroom
    {
        public readonly DataManager DataManager = new DataManager(new ScoringConfig(ScoringAndFeedbackProfile.CourseDelivery));
        public readonly List<Cell> Cells = new List<Cell> { new Cell { Name = "01" }, new Cell { Name = "02" }, new Cell { Name = "03" } };
        public readonly Manikin A = new Manikin("01") { Compressions = 100, DeepCompressions = 100 };
        public readonly Manikin B = new Manikin("02") { Compressions = 100, DeepCompressions = 100 };

        public Classroom()
        {
            DataManager.ChooseLiveFeedback(SessionType.ThirtyTwo, 75);
            Advertise(1000, A, B);
        }

        public void Advertise(uint time, params Manikin[] manikins)
        {
            foreach (var manikin in manikins)
                foreach (var packet in manikin.Sample(time))
                    Send(manikin, packet);
        }

        public void Send(Manikin manikin, byte[] packet)
        {
            manikin.ManufacturerData = packet;
            DataManager.ProcessData(manikin, Cells);
        }
    }
}
