/*
 * Drives the scoring library's DataManager through a Classroom whose two manikins, A and B, have
 * their totals and cuts set and are then advertised with a timestamp. Each test checks one kind of
 * output: live feedback cells, ranked test and race records, a class summary, or the counts after
 * foreign packets and manikin restarts. Every test builds a new Classroom. Within a test, the
 * order of StartTest, Advertise and StopTest decides whether advertisements land in a training, a
 * test or a race.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using QCPR.AdvertisedData.Scoring;
using QCPR.AdvertisedData.Scoring.Context;
using QCPR.AdvertisedData.Scoring.DataCollection;
using QCPR.AdvertisedData.Scoring.Feedback;
using QCPR.AdvertisedData.Scoring.Records.Dtos;
using Xunit;

namespace QCPRClassroom.Tests
{
    /// <summary>
    /// 002's DataManager fed the packets two manikins advertise, as the app feeds it. Scores: each
    /// relevant reduction multiplies 100 by (100 - cut) / 100; 30:2 weighs compressions 75 % and
    /// ventilations 25 % (Little Anne), and a score needs at least 2 compressions or ventilations.
    /// </summary>
    public class ScoringTests
    {
        private static readonly Version LatestFirmware = new Version(1, 4, 2, 165);

        [Fact]
        public void LiveCellsShowActivityAndTheBiggestFlaw()
        {
            var c = new Classroom();
            var active = new List<SampleDto>();
            var outdated = new List<IFeedbackCellData>();
            c.DataManager.OnActiveLearner += (s, sample) => active.Add(sample);
            c.DataManager.FoundManikinWithOutdatedFirmware += (s, cell) => outdated.Add(cell);

            // The 0x0D packet goes out before any advertising. The SensorId expected below lists
            // its eleven values in reverse order, 11 first, as two hex digits each.
            c.Send(c.A, Manikin.Packet(0x0D, 2000, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11));
            // The hint is the largest cut. A's depth cut 20 beats its release cut 5, giving
            // CompressDeeper; B's too-fast cut 15 beats 5, giving TooHighRate. B's battery 8 is
            // expected to read as low.
            c.A.Compressions = 130; c.A.DepthCut = 20; c.A.ReleaseCut = 5;
            c.B.Compressions = 130; c.B.TooFastCut = 15; c.B.ReleaseCut = 5; c.B.Battery = 8; c.B.FirmwareRevision = 150;
            c.Advertise(2000, c.A, c.B);
            // The cells are expected to take A and B in that order. The third cell has no manikin
            // behind it, so it reads as turned off with no activity.
            c.DataManager.SetLiveFeedback(c.Cells, LatestFirmware, true);

            var (a, b, empty) = (c.Cells[0], c.Cells[1], c.Cells[2]);
            Assert.True(a.AnyActivity && b.AnyActivity);
            Assert.Equal(HintOfImprovement.CompressDeeper, a.HintOfImprovement);
            Assert.Equal(HintOfImprovement.TooHighRate, b.HintOfImprovement);
            Assert.Equal("0b0a090807060504030201", a.SensorId);
            Assert.Equal((SensorState.InProgress, false, true, false), (a.SensorState, a.SensorIsTurnedOff, a.FirmwareUpToDate, a.LowBattery));
            Assert.Equal((false, true), (b.FirmwareUpToDate, b.LowBattery));
            // Only B, with the older revision, raises FoundManikinWithOutdatedFirmware, and it
            // does so once.
            Assert.Equal(new[] { b }, outdated);
            Assert.Equal(130, a.DebugData.LatestCompleteSample.Compressions);
            Assert.Equal((true, false), (empty.SensorIsTurnedOff, empty.AnyActivity));

            var sample = active.Single(s => s.ManikinName == "01");
            Assert.Equal("1.4.2.165", sample.FirmwareVersion);
            // AllFlawsDescending puts A's depth cut 20 first, ahead of its release cut 5.
            Assert.Equal(new KeyValuePair<HintOfImprovement, float>(HintOfImprovement.CompressDeeper, 20), sample.AllFlawsDescending[0]);
        }

        [Fact]
        public void TestGivesRankedResultsCountedFromTheTestsStart()
        {
            var c = new Classroom();
            // StartTest comes before the advertisement, so these packets form a test and not a
            // training.
            c.DataManager.StartTest(SessionType.ThirtyTwo);
            // The totals reach 130, but the test records 30 compressions, counted from its start.
            // An adequate depth of 80 % means 24 of those 30 were deep. Depth cut 16 gives A a
            // compression score of 100 * 84 / 100 = 84.
            c.A.Compressions = 130; c.A.DeepCompressions = 124; c.A.Ventilations = 2; c.A.DepthCut = 16;
            c.B.Compressions = 130; c.B.DeepCompressions = 130; c.B.Ventilations = 2;
            c.Advertise(2000, c.A, c.B);
            // StopTest files the record under the group tag it is given, here "A", and every
            // individual result carries that tag too.
            c.DataManager.StopTest("A");

            var test = c.DataManager.LatestRecordingDto;
            Assert.Single(c.DataManager.Tests);
            Assert.Equal((SessionType.ThirtyTwo, 2, 30, "A"), (test.Type, test.Learners, test.Compressions, test.GroupTag));
            // The average learner: depth cut (16 + 0) / 2 = 8, 0.75 * 92 + 0.25 * 100 = 94.
            Assert.Equal((94, HintOfImprovement.CompressDeeper, (HintOfImprovement?)null), (test.RoundedQcprScore, test.Hint1, test.Hint2));

            var b = test.IndividualResults.Single(r => r.ManikinName == "02");
            var a = test.IndividualResults.Single(r => r.ManikinName == "01");
            // B has no cuts and scores 100, first on every rank. Both gave 2 ventilations with no
            // cut, so they tie at ventilation rank 1.
            Assert.Equal((1, 1, 1, 100f), (b.CprScoreRank, b.CompressionScoreRank, b.VentilationScoreRank, b.CprScore));
            Assert.Equal((2, 2, 1), (a.CprScoreRank, a.CompressionScoreRank, a.VentilationScoreRank));
            Assert.Equal(0.75f * 84 + 25, a.CprScore, 3);
            Assert.Equal((30, 80, 2, "A"), (a.Compressions, a.PercentAdequateDepth, a.Ventilations, a.GroupTag));
            // B's 100 reads as Perfect, and A's 0.75 * 84 + 25 = 88 reads as Good.
            Assert.Equal((ScoreLevel.Perfect, ScoreLevel.Good), (b.ScoreLevelZeroDecimals, a.ScoreLevelZeroDecimals));
        }

        [Fact]
        public void RaceReportsLiveScoresAndIsFiledAsARace()
        {
            var c = new Classroom();
            var scores = new ConcurrentDictionary<string, int>();
            // The event hands over the manikin's Bluetooth id as an object, so the handler casts
            // it. A concurrent dictionary is used because the loop below polls it until both
            // scores are in.
            c.DataManager.OnRaceScore += (id, score) => scores[(string)id] = score;
            var (idA, idB) = (c.A.BluetoothUid.ToString(), c.B.BluetoothUid.ToString());

            // PrepareForNewRace names the two racing manikins by Bluetooth id, and AtRaceGo
            // follows it before any packet is advertised.
            c.DataManager.PrepareForNewRace(new[] { idA, idB }, SessionType.CompressionsOnly);
            c.DataManager.AtRaceGo();
            // Compressions only: A's depth cut 20 gives 80, and B's too-fast cut 10 gives 90.
            c.A.Compressions = 130; c.A.DepthCut = 20;
            c.B.Compressions = 130; c.B.TooFastCut = 10;
            c.Advertise(2000, c.A, c.B);
            // Waits up to 5 s in 50 ms steps for both scores. If one never arrives, reading it
            // below throws on the missing key.
            var clock = Stopwatch.StartNew();
            while (scores.Count < 2 && clock.Elapsed.TotalSeconds < 5) Thread.Sleep(50);
            c.DataManager.StopTest();

            Assert.Equal((80, 90), (scores[idA], scores[idB]));
            var race = c.DataManager.LatestRecordingDto;
            Assert.Single(c.DataManager.Races);
            Assert.Equal((SessionMode.Race, SessionType.CompressionsOnly), (race.Interpretation.ScoringContext.SessionMode, race.Type));
            // B's 90 ranks above A's 80.
            Assert.Equal(new[] { "02", "01" }, race.IndividualResults.OrderBy(r => r.CprScoreRank).Select(r => r.ManikinName));
        }

        [Fact]
        public void ClassSummaryCoversTrainingAndTestPerLearner()
        {
            var c = new Classroom();
            c.A.Compressions = c.A.DeepCompressions = 130; c.A.ReleaseCut = 10;
            c.B.Compressions = c.B.DeepCompressions = 130;
            // These packets are advertised before StartTest, so they form the training
            // sub-session. A keeps its release cut 10 into the test.
            c.Advertise(2000, c.A, c.B);
            c.DataManager.StartTest(SessionType.ThirtyTwo);
            // Totals keep running: 160 after 130 adds 30 compressions per learner in the test.
            c.A.Compressions = c.A.DeepCompressions = 160; c.A.Ventilations = 2; c.A.DepthCut = 16;
            c.B.Compressions = c.B.DeepCompressions = 160; c.B.Ventilations = 2;
            c.Advertise(3000, c.A, c.B);
            c.DataManager.StopTest();

            // The training and the test give the summary its data, so this is true before the
            // summary is taken.
            Assert.True(c.DataManager.AnyDataToShowInOverallSummary);
            var summary = c.DataManager.FinishAndGetOveralSummary();

            // One training from the packets before StartTest, one test, no race, and two learners.
            Assert.Equal((1, 1, 0, 2), (summary.Trainings.Count, summary.Tests.Count, summary.Races.Count, summary.Learners));
            // Per learner: 60 compressions and 2 ventilations over both sub-sessions.
            Assert.Equal((60, 2), (summary.SessionSummary.Compressions, summary.SessionSummary.Ventilations));
            // Training 0.75 * (100 - 5) = 71.25 (no ventilations), test 0.75 * 95 * 0.92 + 25 = 90.55.
            Assert.Equal((71.25f + 90.55f) / 2, summary.SessionSummary.UnweightedAverageQcprTestScore, 3);
            // The session's CprScore is expected to match the unweighted average of its two
            // sub-sessions.
            Assert.Equal(summary.SessionSummary.UnweightedAverageQcprTestScore, summary.SessionSummary.CprScore, 3);
            Assert.Equal(HintOfImprovement.CompressDeeper, summary.SessionSummary.StrongestHintOverAllTests);

            var a = summary.IndividualsSummaries.Single(i => i.ManikinName == "01");
            var b = summary.IndividualsSummaries.Single(i => i.ManikinName == "02");
            // B, with no cuts in either round, ranks above A.
            Assert.Equal((1, 2), (b.CprScoreRank, a.CprScoreRank));
            // A over the session: release cut 10, depth cut (0 + 16) / 2 = 8 -> 0.75 * 90 * 0.92 + 25.
            Assert.Equal(0.75f * 90 * 0.92f + 25, a.CprScore, 3);
            // Unweighted mean of A's rounds: (0.75 * 90 + 0.75 * 90 * 0.84 + 25) / 2 = 74.6.
            Assert.Equal((75, HintOfImprovement.CompressDeeper), (a.UnweightedAverageQcprScoreOverAllQualifyingSessions, a.StrongestHintOverAllQualifyingSessions));
        }

        [Fact]
        public void UnknownPacketsAndManikinRestartsKeepTheCounts()
        {
            var c = new Classroom();
            // The test starts before the first packet, so A's 130 counts as 30 compressions.
            c.DataManager.StartTest(SessionType.CompressionsOnly);
            c.A.Compressions = 130;
            c.Advertise(2000, c.A);

            // A foreign packet (type 5) with a high timestamp is no classroom packet and moves no clock.
            var foreign = Manikin.Packet(5, 0x7FFFFFF0);
            // The type check alone already names the foreign packet Unknown.
            Assert.Equal(DataSetType.Unknown, DataSetBase.DeserializeDataSetType(foreign));
            c.Send(c.A, foreign);
            c.A.Compressions = 160;
            // The packet at 3000 must still be taken after the foreign one. Its 160 brings A to
            // 60.
            c.Advertise(3000, c.A);

            // The manikin restarts: a lower timestamp, its totals from 0 again.
            c.A.Compressions = 0;
            c.Advertise(100, c.A);
            c.Advertise(200, c.A);
            c.A.Compressions = 20;
            // After the restart at 0, the 20 new compressions are added to the 60 already counted,
            // neither lost nor subtracted: 60 + 20 = 80.
            c.Advertise(300, c.A);
            c.DataManager.StopTest();

            Assert.Equal(60 + 20, c.DataManager.LatestRecordingDto.IndividualResults.Single().Compressions);
        }

        [Fact]
        public void ManikinThatStopsIsReportedOnceAndShownOffAfter15SilentSeconds()
        {
            var c = new Classroom();
            var inactive = new List<string>();
            // The event gives the inactive manikin's Bluetooth id as a string.
            c.DataManager.OnInactiveLearner += (s, id) => inactive.Add(id);

            // With State set to 15, A is expected to be reported inactive. It is advertised twice,
            // yet the event must fire only once.
            c.A.State = 15;
            c.Advertise(2000, c.A);
            c.Advertise(3000, c.A);
            c.DataManager.SetLiveFeedback(c.Cells, LatestFirmware, false);

            Assert.Equal(new[] { c.A.BluetoothUid.ToString() }, inactive);
            Assert.Equal((SensorState.InActive, false), (c.Cells[0].SensorState, c.Cells[0].SensorIsTurnedOff));

            // Real time passes here, just over the 15 silent seconds after which a cell shows its
            // manikin as turned off.
            Thread.Sleep(TimeSpan.FromSeconds(15.2));
            c.DataManager.SetLiveFeedback(c.Cells, LatestFirmware, false);
            Assert.True(c.Cells[0].SensorIsTurnedOff);
        }
    }
}
