/*
 * Turns the scan records of one manikin sensor into performance samples, recordings and subsession
 * summaries. ProcessScanRecord feeds SampleCollector. Each complete sample is copied, stripped of
 * reductions the context excludes, checked against the OffsetTracker baseline and handed to
 * Recorder; a counts reset closes the current recording. ScoringContext must be set before
 * complete samples arrive, since the filtering, activity checks and storage all read it.
 * FinishSubsession aggregates the recordings into SubSessionSummary and keeps the final counts as
 * the next offset.
 */
using QCPR.AdvertisedData.Scoring.BusinessLogic;
using QCPR.AdvertisedData.Scoring.Context;
using QCPR.AdvertisedData.Scoring.CustomMath;
using QCPR.AdvertisedData.Scoring.Feedback;
using QCPR.AdvertisedData.Scoring.MissingDependencies;
using QCPR.AdvertisedData.Scoring.Records;
using System;
using System.Collections.Generic;
using System.Linq;

namespace QCPR.AdvertisedData.Scoring.DataCollection
{
    public class VirtualSensor
    {
        readonly ScoringConfig _config;
        readonly SampleCollector _sampleCollector;
        /// <summary>
        /// Holds the cumulative counts that mark the start of counting. Activity checks subtract it
        /// from the latest sample, and StoreRecording passes it to Recorder.
        /// </summary>
        readonly OffsetTracker _offsetTracker;
        readonly Recorder _recorder;
        const AggregationLevel _outputAgregationLevel = AggregationLevel.Individual;

        /// <summary>
        /// Set on the first scan record of a recording, so the first-data time and timestamp are
        /// captured only once per recording.
        /// </summary>
        bool _anySensorActivityInRecording;
        DateTimeOffset? _firstDataRecievedInRecording;
        /// <summary>
        /// -1 until the recording receives data.
        /// </summary>
        int _firstTimeStampInRecording;
        /// <summary>
        /// Research samples of the current subsession. _allSamples keeps one such list per
        /// subsession that had any.
        /// </summary>
        List<Sample> _samplesInSubSession;
        readonly List<List<Sample>> _allSamples;
        const int _defaultSpeedNoActivity = 0;

        public ManikinType ManikinType { get; }

        public VirtualSensor(Guid id, string manikinLabel, ScoringConfig config, ManikinType deviceManikinType)
        {
            _config = config;
            ManikinType = deviceManikinType;
            _sampleCollector = new SampleCollector(deviceManikinType);
            _offsetTracker = new OffsetTracker();
            _recorder = new Recorder(config.FlowFractionScoreReductionCalculationStrategy);
            // Initializes the subsession and recording state, including an empty
            // LatestCompleteSample, before any data can arrive.
            PrepareForNewASubSession();
            Id = id;
            IdLabel = id.ToString();
            DeviceName = manikinLabel;
            _allSamples = new List<List<Sample>>();
        }

        /// <summary>
        /// Must be assigned before complete samples are handled; filtering, increment checks,
        /// storing and sample building all read it.
        /// </summary>
        public ScoringContext ScoringContext { get; set; }
        public Guid Id { get; }
        public string IdLabel { get; }
        public string SensorId { get; set; }
        public string Identifier => $"DeviceName: {DeviceName} - SensorId: {SensorId}";
        public string DeviceName { get; private set; }
        public DateTimeOffset? LastSensorActivity { get; private set; }
        /// <summary>
        /// Treated as off when no scan record has arrived yet, or when the last one is more than 15
        /// seconds old, compared in UTC.
        /// </summary>
        public bool SensorIsTurnedOff
        {
            get
            {
                if (!LastSensorActivity.HasValue) return true;

                const double inactivityThresholdSec = 15;
                var differenceSec = DateTime.UtcNow.Subtract(LastSensorActivity.Value.UtcDateTime).TotalSeconds;

                return differenceSec > inactivityThresholdSec;
            }
        }
        public Version FirmwareVersion => _sampleCollector.FirmwareVersion;
        public int? BatteryLevel => _sampleCollector.BatteryLevel;
        public SensorState SensorState => _sampleCollector.SensorState;
        PerformanceData Increment => _sampleCollector.Increment;
        public DateTimeOffset? LastLearnerActivity { get; private set; }
        public DateTimeOffset? LastCompletePackageRecieved { get; private set; }
        public bool AnyLearnerActivityInSubsession { get; private set; }
        public bool AnyActivityInRecordingSinceOffset { get; private set; }

        void UpdateLatestCompleteSample()
        {
            // Reductions are cleared on the result of Copy(), not on the collector's
            // LatestCompleteSample.
            var sample = _sampleCollector.LatestCompleteSample.Copy();

            // Live research contexts in the flow-fraction grace period drop that reduction from
            // the kept sample.
            if (FlowFractionReductionHelper.RemoveFlowFraction(ScoringContext))
            {
                Log.Info($"Removing FlowFractionScoreReduction: {sample.FlowFractionScoreReduction}");
                sample.FlowFractionScoreReduction = 0;
            }

            // When PerSetReductionHelper says so, both per-set reductions are zeroed together.
            if (PerSetReductionHelper.IgnorePerSetReductions(ScoringContext))
            {
                Log.Info($"Removing PerSetCompressionsScoreReduction: {sample.PerSetCompressionsScoreReduction}");
                Log.Info($"Removing PerSetVentilationScoreReduction: {sample.PerSetVentilationScoreReduction}");
                sample.PerSetVentilationScoreReduction = 0;
                sample.PerSetCompressionsScoreReduction = 0;
            }

            LatestCompleteSample = sample;
        }

        public PerformanceData LatestCompleteSample { get; private set; }
        public void Rename(string newName) => DeviceName = newName;

        public HintOfImprovement GetLiveHintOfImprovement(ScoringContext liveFeedbackContext)
        {
            PerformanceData data;
            // The config picks between the collector's in-progress sample and the last complete
            // one. With no activity in it, the hint is UnKnown.
            if(_config.BaseLiveHintOnPartialSample)
            {
                data = _sampleCollector.GetCurrentSample();
            }
            else
            {
                data = LatestCompleteSample;
            }

            var interpretation = new PerformanceDataInterpretation(data, liveFeedbackContext);

            if (interpretation.AnyActivity) return interpretation.HintOrCompliment;

            return HintOfImprovement.UnKnown;
        }

        public event EventHandler<Sample> OnActiveLearner = (b, d) => { };

        public event EventHandler<string> OnSensorInactive = (b, d) => { };

        /// <summary>
        /// Activity is registered before parsing, so even a record that yields a duplicate or
        /// unknown status keeps the sensor counted as on.
        /// </summary>
        public void ProcessScanRecord(DataSetType dataSetType, int currentTimeStamp, byte[] scanRecord)
        {
            RegisterSensorActivity();

            var currentStatus = _sampleCollector.ProcessScanRecord(dataSetType, currentTimeStamp, scanRecord);

            HandleStatus(currentStatus);
        }

        void RegisterSensorActivity()
        {
            LastSensorActivity = DateTime.UtcNow;
            if (_anySensorActivityInRecording) return;

            // The collector's LastTimestamp is read before it processes this record, so it holds
            // the value from earlier records.
            _firstDataRecievedInRecording = DateTime.UtcNow;
            _firstTimeStampInRecording = _sampleCollector.LastTimestamp;
            _anySensorActivityInRecording = true;
        }

        void HandleStatus(DataStatus currentStatus)
        {
            // Partial, duplicate and unknown records change nothing. An unlisted status is logged
            // as an error instead of thrown, so reception continues.
            switch (currentStatus)
            {
                case DataStatus.CompleteSample: HandleCompleteSample(); break;
                case DataStatus.SensorReset: OnCountsReset(); break;
                case DataStatus.SensorBecameInactive: OnInactivedSensor(); break;
                case DataStatus.PartialSample:
                case DataStatus.DuplicateData:
                case DataStatus.Unknown: break;
                default:
                    var ex = new NotImplementedException($"Does not support the procession of {nameof(currentStatus)}: {currentStatus}");
                    Log.Error("Something failed during package receive", ex, LogCodes.VSDST05);
                    break;
            }
        }

        /// <summary>
        /// LatestCompleteSample is set first because the offset attempt, the increment check and
        /// Recorder all read it. A counts reset found here closes the recording without adding this
        /// sample.
        /// </summary>
        void HandleCompleteSample()
        {
            UpdateLatestCompleteSample();

            TrySetOffset(LatestCompleteSample);

            var status = GetIncrementStatus();

            if (status == IncrementStatus.NoActivity)
            {
                AddSample(anyNewActivity: false);
                return;
            }
            if (status == IncrementStatus.LearnerActivity)
            {
                AddSample(anyNewActivity: true);
                OnLearnerActivity();
                return;
            }
            if (status == IncrementStatus.CountsReset)
            {
                OnCountsReset();
            }
        }

        void AddSample(bool anyNewActivity)
        {
            _recorder.AddSample(LatestCompleteSample, anyNewActivity);
        }

        /// <summary>
        /// A negative compression or ventilation increment means the counts went backwards and is
        /// treated as a reset. An increment with activity counts as learner activity only if the
        /// counts since the offset also show activity for the session type.
        /// </summary>
        IncrementStatus GetIncrementStatus()
        {
            if (Increment.Compressions < 0 || Increment.Ventilations < 0) return IncrementStatus.CountsReset;

            if (Increment.AnyActivity(ScoringContext.SessionType))
            {
                CheckForActivitySinceOffset();
                if (AnyActivityInRecordingSinceOffset) return IncrementStatus.LearnerActivity;
            }

            return IncrementStatus.NoActivity;
        }

        void CheckForActivitySinceOffset()
        {
            // Latches: once activity since the offset is seen, it stays true until
            // PrepareForNewRecording clears it.
            if (AnyActivityInRecordingSinceOffset) return;

            var diff = PerformanceData.Subtract(LatestCompleteSample, _offsetTracker.Offset);

            AnyActivityInRecordingSinceOffset = diff.AnyActivity(ScoringContext.SessionType);
        }

        void OnLearnerActivity()
        {
            // While Recorder reports no learner activity in the recording, the first-data time and
            // timestamp move to this moment, replacing those set by RegisterSensorActivity.
            if (!_recorder.LearnerHasBeenActiveInRecording)
            {
                Log.Debug(Identifier + " - First Activity in Recording");
                _firstDataRecievedInRecording = DateTime.UtcNow;
                _firstTimeStampInRecording = _sampleCollector.LastTimestamp;
            }
            
            AnyLearnerActivityInSubsession = true;
            LastLearnerActivity = DateTime.UtcNow;

            var sample = MakeSample(LatestCompleteSample);
            OnActiveLearner?.Invoke(this, sample);
        }

        public void PrepareForNewASubSession()
        {
            Log.Debug($"Preparing for new subsession for: {DeviceName}");

            // Clears the subsession state and then starts a fresh recording. _samplesInSubSession
            // is replaced, not cleared, so a list already added to _allSamples stays intact.
            AnyLearnerActivityInSubsession = false;
            LastCompletePackageRecieved = null;
            _samplesInSubSession = new List<Sample>();
            _recorder.PrepareForNewASubSession();

            PrepareForNewRecording();
        }

        void PrepareForNewRecording()
        {
            Log.Debug($"Preparing for new recording for: {DeviceName}");
            // LatestCompleteSample becomes an empty Individual-level record, so race scores and
            // hints see zero counts until the next complete sample.
            LatestCompleteSample = GetEmptyRecord();
            _recorder.PrepareForNewRecording();

            AnyActivityInRecordingSinceOffset = false;
            _anySensorActivityInRecording = false;
            _firstDataRecievedInRecording = null;
            _firstTimeStampInRecording = -1;
        }

        void OnInactivedSensor()
        {
            Log.Debug($"Sensor state changed to inactive: {DeviceName}");
            OnSensorInactive?.Invoke(this, IdLabel);
        }

        void OnCountsReset()
        {
            Log.Debug($"Sensor reset: {DeviceName}");
            // The recording is stored against the current offset before the offset and collector
            // are reset; reversing the order would lose that offset.
            FinishRecording();
            ResetOffsetAndSampleCollector();
        }

        void ResetOffsetAndSampleCollector()
        {
            ResetOffset();
            _sampleCollector.Reset();
        }

        void FinishRecording()
        {
            StoreRecording();
            PrepareForNewRecording();
        }

        void StoreRecording()
        {
            var offset = _offsetTracker.Offset;
            _recorder.StoreRecording(offset, ScoringContext.SessionType);
            // Only the Research profile keeps per-recording samples, and only those showing
            // activity.
            if(ScoringContext.Profile == ScoringAndFeedbackProfile.Research) StoreSampleForResearch();
        }

        void StoreSampleForResearch()
        {
            var sample = MakeSample(_recorder.LatestRecording);
            if (sample.Interpretation.AnyActivity) _samplesInSubSession.Add(sample);
        }

        Sample MakeSample(PerformanceData data)
        {
            var interpretation = new PerformanceDataInterpretation(data, ScoringContext);

            var sample = new Sample
            {
                BatteryLevel = BatteryLevel ?? 100,
                Interpretation = interpretation,
                FirmwareVersion = FirmwareVersion,
                FirstDataReceived = _firstDataRecievedInRecording ?? DateTimeOffset.UtcNow,
                ManikinName = DeviceName,
                FirstTimeStamp = _firstTimeStampInRecording,
                LastTimeStamp = _sampleCollector.LastTimestamp,
                SensorState = SensorState,
                SensorId = this.SensorId,
                AllFlawsDescending = HintResolver.GetHintsOfImprovementDesc(new PerformanceDataInterpretation(data, ScoringContext))
            };

            return sample;
        }

        /// <summary>
        /// Aggregates copies of the stored recordings plus the running recording up to now, without
        /// storing or resetting anything.
        /// </summary>
        public PerformanceData GetIntermediateSubSessionSummary()
        {
            var copies = _recorder.Recordings.Select(p => p.Copy());
            var currentRecording = _recorder.GetIntermediateSummary(_offsetTracker.Offset);
            var result = Aggregation.AggregatePerformanceData(copies.Append(currentRecording).ToList());
            return result;
        }

        public void FinishSubsession()
        {
            // The last complete sample is copied before FinishRecording replaces it with an empty
            // record. It then becomes the new offset after the reset, so a subsession ending at
            // 120 compressions makes the next one count from 120.
            var offset = LatestCompleteSample.Copy();
            FinishRecording();
            StoreRelevantSamplesForResearch();

            // With no stored recordings, the summary is an empty record rather than an aggregate
            // over nothing.
            SubSessionSummary = _recorder.Recordings.Any() ? GetSubSessionSummary() : GetEmptyRecord();
            Log.Debug($"{Identifier} Subsession {SubSessionSummary.Compressions} compressions");
            PrepareForNewASubSession();

            SetOffset(offset);

            Log.Debug($"Finished subsession for: {Identifier}");
        }

        void TrySetOffset(PerformanceData offset)
        {
            Log.Debug($"{Identifier} Try setting offset {offset.Compressions}");
            Log.Debug($"{Identifier} Offset was:{ _offsetTracker.Offset.Compressions}");
            _offsetTracker.TrySaveOffset(offset);
            Log.Debug($"{Identifier} Offset is:{_offsetTracker.Offset.Compressions}");
        }

        void SetOffset(PerformanceData offset)
        {
            Log.Debug(Identifier + " Setting Offset");
            Log.Debug($"{Identifier} Offset was:{_offsetTracker.Offset.Compressions}");
            // Saves the offset directly via SaveOffset, unlike the TrySaveOffset call made for
            // each complete sample.
            _offsetTracker.SaveOffset(offset);
            Log.Debug($"{Identifier} Offset set to:{_offsetTracker.Offset.Compressions}");
        }

        void ResetOffset()
        {
            Log.Debug(Identifier + " Resetting Offset");
            Log.Debug($"{Identifier} Offset was:{_offsetTracker.Offset.Compressions}");
            _offsetTracker.Reset();
            Log.Debug($"{Identifier} Offset reset to:{_offsetTracker.Offset.Compressions}");
        }

        void StoreRelevantSamplesForResearch()
        {
            if(_samplesInSubSession.Any()) _allSamples.Add(_samplesInSubSession);
        }

        internal List<Sample> GetLatestSamples()
        {
            // Returns the samples of the most recent subsession that had any, or null if none had.
            if (!_allSamples.Any()) return null;
            return _allSamples.Last();
        }

        public PerformanceData SubSessionSummary { get; private set; }

        PerformanceData GetSubSessionSummary()
        {
            return Aggregation.AggregatePerformanceData(_recorder.Recordings);
        }

        PerformanceData GetEmptyRecord()
        {
            return new PerformanceData
            {
                AggregationLevel = _outputAgregationLevel
            };
        }

        public void PrepareForNewRace(ScoringContext raceScoringContext)
        {
            Log.Debug(Identifier ?? "");
            // Only swaps the context; OnRaceStart is what clears the subsession and recording
            // state.
            ScoringContext = raceScoringContext;
        }

        public void OnRaceStart()
        {
            Log.Debug(Identifier ?? "");
            PrepareForNewASubSession();
        }

        /// <summary>
        /// True only when the sensor state is InProgress and activity has been seen since the
        /// offset.
        /// </summary>
        public bool PlayerIsActive => SensorState == SensorState.InProgress && AnyActivityInRecordingSinceOffset;

        public int GetLiveRaceScore()
        {
            // An inactive player scores 0. Otherwise the QCPR score of the latest complete sample
            // is rounded with Math.Round, halves to even.
            if (PlayerIsActive)
            {
                var interpretation = new PerformanceDataInterpretation(LatestCompleteSample, ScoringContext);
                var raceScore = Rounding.RoundToInt(interpretation.QcprScore);
                Log.Debug($"{Identifier} - Race score: {raceScore}");
                return raceScore;
            }
            Log.Debug($"{Identifier} - Default race score");
            return 0;
        }
    }
}
