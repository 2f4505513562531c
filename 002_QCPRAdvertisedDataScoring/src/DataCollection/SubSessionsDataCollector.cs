/*
 * Turns Bluetooth scan records from manikin sensors into per-sensor live feedback, race scores and
 * stored subsession results. Each scan is matched to a feedback cell by manikin name and routed to
 * one VirtualSensor per Bluetooth id, kept in a dictionary that also drives cell updates, race
 * broadcasting and result building. Two scoring contexts, one for live feedback and one for
 * summaries, are rebuilt whenever the mode, a session type or the group-level manikin type
 * changes. Finishing a subsession uses the mode current at that moment, so
 * GetResultsAndContinueWithTrainingMode finishes first and only then switches to training. Scan
 * intake, cell updates and locked finishing share one lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using QCPR.AdvertisedData.Scoring.Context;
using QCPR.AdvertisedData.Scoring.Feedback;
using QCPR.AdvertisedData.Scoring.MissingDependencies;
using QCPR.AdvertisedData.Scoring.Records;
using Timer = System.Timers.Timer;

namespace QCPR.AdvertisedData.Scoring.DataCollection
{
    /// <summary>
    /// Holds all per-sensor state for the session; finished results go into one of three lists
    /// chosen by the session mode of the result's scoring context.
    /// </summary>
    internal class SubSessionsDataCollector
    {
        /// <summary>
        /// The order matters: ApplyConfig supplies the mode, type and threshold the contexts are
        /// built from, and the dictionary must exist before UpdateScoringContexts walks it.
        /// ResetModeData gives _modeStarted a value, which later finishing relies on.
        /// </summary>
        public SubSessionsDataCollector(ScoringConfig config)
        {
            ApplyConfig(config);
            _trainings = new List<SubSessionDataSet>();
            _tests = new List<SubSessionDataSet>();
            _races = new List<SubSessionDataSet>();
            _virtualSensors = new Dictionary<Guid, VirtualSensor>();
            ResetModeData();
            UpdateScoringContexts();
        }

        /// <summary>
        /// Each of these getters returns a new shallow copy, so callers can enumerate or change the
        /// returned list without touching the stored one.
        /// </summary>
        public List<SubSessionDataSet> Trainings => new List<SubSessionDataSet>(_trainings);

        public List<SubSessionDataSet> Tests => new List<SubSessionDataSet>(_tests);

        public List<SubSessionDataSet> Races => new List<SubSessionDataSet>(_races);

        public event EventHandler<IFeedbackCellData> FoundManikinWithOutdatedFirmware;
        public event EventHandler<Sample> OnActiveLearner;
        public event EventHandler<string> OnInactiveLearner;
        public event EventHandler<int> OnRaceScore;

        private readonly Dictionary<Guid, VirtualSensor> _virtualSensors;
        private ScoringConfig _config;

        private SubSessionDataSet _latestSubsessionResult;
        private readonly List<SubSessionDataSet> _races;
        private readonly List<SubSessionDataSet> _tests;
        private readonly List<SubSessionDataSet> _trainings;
        private const SessionMode _defaultSessionMode = SessionMode.Training;
        /// <summary>
        /// Assigned only in RegisterManikinType, so once set to LittleBaby nothing in this class
        /// sets it back.
        /// </summary>
        private ManikinType _dominateManikinTypeGroupLevel;
        private ScoringContext _liveFeedbackContext;
        private ScoringContext _subSessionScoringContext;
        private DateTimeOffset? _modeStarted;
        private DateTimeOffset? _modeStopped;
        /// <summary>
        /// Stays null until PrepareForNewRace; while null, no sensor counts as a race participant.
        /// </summary>
        private IEnumerable<string> _racePlayerIds;

        /// <summary>
        /// Serializes scan intake, cell view updates and locked subsession finishing, which all
        /// read or change the sensor dictionary and cells.
        /// </summary>
        private readonly object _scanResultLockObject = new object();

        public SessionMode CurrentSessionMode { get; internal set; }

        /// <summary>
        /// Not set by the constructor or ApplyConfig, so it keeps its default value until
        /// GetResultsAndContinueWithTrainingMode or PrepareForNewRace assigns it.
        /// </summary>
        public SessionType ScoringSessionType { get; internal set; }

        public SessionType LiveFeedbackSessionType { get; internal set; }

        public int SettingsScoreThreshold { get; internal set; }

        private void ApplyConfig(ScoringConfig config)
        {
            _config = config;
            SettingsScoreThreshold = config.DefaultFeedbackScoreThreshold;
            LiveFeedbackSessionType = config.StartSessionType;
            CurrentSessionMode = config.StartSessionMode;
        }

        /// <summary>
        /// Returns _latestSubsessionResult, which only changes when a result is built; if training
        /// data was discarded, the value is whatever was built earlier, or null if nothing was.
        /// </summary>
        public SubSessionDataSet GetResultsAndContinueWithTrainingMode(string groupTag = null)
        {
            FinishSubSession(groupTag);
            CurrentSessionMode = SessionMode.Training;
            ScoringSessionType = _config.ProcessSummariesAs;
            UpdateScoringContexts();
            return _latestSubsessionResult;
        }

        /// <summary>
        /// Passes a null tag, so no group tag is applied, and unlike FinishSubSession it does not
        /// take the lock.
        /// </summary>
        public void FinishSubsession()
        {
            FinishCurrentSubSession(null);
        }

        public void FinishSubSession(string groupTag)
        {
            lock (_scanResultLockObject)
            {
                FinishCurrentSubSession(groupTag);
            }
        }

        public void UpdateScoringContexts()
        {
            UpdateLiveScoringContext();
            UpdateSubsessionScoringContext();
        }

        /// <summary>
        /// The group-level live context uses the dominant manikin type, while each sensor gets its
        /// own context built from its own manikin type.
        /// </summary>
        public void UpdateLiveScoringContext()
        {
            var contextType = ScoringContextTypeResolver.ResolveLiveScoringContextType(CurrentSessionMode);
            _liveFeedbackContext = ScoringContextFactory.CreateScoringContextForType(_config, contextType, LiveFeedbackSessionType, SettingsScoreThreshold, _dominateManikinTypeGroupLevel);
            foreach (var virtualSensor in _virtualSensors.Values)
            {
                ApplyScoringContextToVirtualSensor(virtualSensor);
            }
        }

        private void ApplyScoringContextToVirtualSensor(VirtualSensor virtualSensor)
        {
            var contextType = ScoringContextTypeResolver.ResolveLiveScoringContextType(CurrentSessionMode);
            virtualSensor.ScoringContext = ScoringContextFactory.CreateScoringContextForType(_config, contextType, LiveFeedbackSessionType, SettingsScoreThreshold, virtualSensor.ManikinType);
        }

        /// <summary>
        /// Uses ScoringSessionType, whereas the live context uses LiveFeedbackSessionType, so
        /// summaries and live hints can be scored as different session types.
        /// </summary>
        public void UpdateSubsessionScoringContext()
        {
            var contextType = ScoringContextTypeResolver.ResolveSummaryScoringContextType(CurrentSessionMode);
            _subSessionScoringContext = ScoringContextFactory.CreateScoringContextForType(_config, contextType, ScoringSessionType, SettingsScoreThreshold, _dominateManikinTypeGroupLevel);
        }

        private void FinishCurrentSubSession(string groupTag)
        {
            // Set first because MakeAndStoreFinishedSubsessionFor reads _modeStopped.Value as the
            // result's end time.
            _modeStopped = DateTime.UtcNow;
            switch (CurrentSessionMode)
            {
                // Test and included training keep only sensors with learner activity; race keeps
                // every heat participant, and inactive ones are dropped later by the activity
                // filter.
                case SessionMode.Test:
                    StoreSubSessionForActiveDevices();
                    TagDataWithGroup(_latestSubsessionResult, groupTag);
                    break;
                case SessionMode.Race:
                    MakeAndStoreFinishedSubsessionFor(VirtualSensorsThatParticipateInHeat.ToList());
                    TagDataWithGroup(_latestSubsessionResult, groupTag);
                    break;
                case SessionMode.Training:
                    if (_config.IncludeTrainingData)
                    {
                        StoreSubSessionForActiveDevices();
                        TagDataWithGroup(_latestSubsessionResult, groupTag);
                    }
                    else
                    {
                        DiscardDataAndStartNewSubsession();
                    }
                    break;
            }
            // Restarts the clock so the next subsession's start time is the moment this one
            // finished.
            ResetModeData();
        }

        private void TagDataWithGroup(SubSessionDataSet data, string groupTag)
        {
            // A null tag leaves any tags already on the result and its individual results
            // unchanged.
            if (groupTag != null)
            {
                data.GroupTag = groupTag;
                foreach(var individualResult in data.IndividualResults)
                {
                  individualResult.GroupTag = groupTag;
                }
            }
        }

        private void StoreSubSessionForActiveDevices()
        {
            var virtualSensorOfIntrest = GetActiveDevices().ToList();
            MakeAndStoreFinishedSubsessionFor(virtualSensorOfIntrest);
        }

        private void ResetModeData()
        {
            _modeStarted = DateTime.UtcNow;
        }

        /// <summary>
        /// Scans whose manikin name matches no cell are logged and ignored before any virtual
        /// sensor is created.
        /// </summary>
        public void AddDeviceAndScanrecord<T>(ISensor sensor, IList<T> cells) where T : IFeedbackCellData
        {
            lock (_scanResultLockObject)
            {
                var currentName = sensor.ManikinName;

                Log.Debug($"Scanned DeviceName: {currentName}");
            
                var feedbackCellData = cells.FirstOrDefault(x => x.Name.Equals(currentName));
                if (feedbackCellData == null)
                {
                    Log.Debug($"DeviceName : {currentName} - null");
                    return;
                }

                var virtualSensor = GetOrMakeVirtualSensor(sensor);
                // On a rename, cells still pointing at this Bluetooth id are cleared first, and
                // the cell matching the new name is then given the id, so the sensor ends up bound
                // to one cell.
                if (virtualSensor.DeviceName != currentName) 
                {
                    virtualSensor.Rename(currentName);
                    foreach (var virtualSensorId in cells.Where(x => x.BluetoothDeviceId.Equals(sensor.BluetoothUid)))
                    {
                        virtualSensorId.BluetoothDeviceId = null;
                    }
                }
            
                AddDeviceToCellAndNotifyDuplicateDevicesInCell(sensor, feedbackCellData);
                // Processed before SensorId is copied, so a UID data set in this same scan is
                // already reflected in the cell.
                AddNewScanrecord(virtualSensor, sensor.ManufacturerData);

                feedbackCellData.SensorId = virtualSensor.SensorId;
            }
        }

        private void AddDeviceToCellAndNotifyDuplicateDevicesInCell(ISensor device, IFeedbackCellData feedbackCellData)
        {
            // Counts sensors that are not turned off and carry the cell's name; for example, two
            // powered manikins both named A make the count 2 and flag the cell.
            var virtualSensorsWithCurrentName = _virtualSensors.Values.Count(vs => vs.DeviceName == feedbackCellData.Name && vs.SensorIsTurnedOff == false);
            feedbackCellData.MultipleManikinsWithThisName = virtualSensorsWithCurrentName > 1;
            feedbackCellData.BluetoothDeviceId = device.BluetoothUid;
        }

        /// <summary>
        /// Sensors are keyed by Bluetooth id, so a renamed device keeps the same VirtualSensor and
        /// its data.
        /// </summary>
        private VirtualSensor GetOrMakeVirtualSensor(ISensor sensor)
        {
            var existingVirtualSensor = GetVirtualSensorById(sensor.BluetoothUid);
            if (existingVirtualSensor != null)
            {
                return existingVirtualSensor;
            }

            return MakeVirtualSensor(sensor);
        }

        private VirtualSensor MakeVirtualSensor(ISensor device)
        {
            Log.Debug($"DeviceName: {device.ManikinName}");
            var devicename = device.ManikinName;
            // The context is applied and events subscribed before the sensor goes into the
            // dictionary; RegisterManikinType comes after, so a context rebuild it triggers
            // includes the new sensor.
            var newVirtualSensor = new VirtualSensor(device.BluetoothUid, devicename, _config, device.ManikinType);
            ApplyScoringContextToVirtualSensor(newVirtualSensor);
            SubscribeToVirtualSensor(newVirtualSensor);
            _virtualSensors.Add(device.BluetoothUid, newVirtualSensor);
            RegisterManikinType(device.ManikinType);
            Log.Debug($"DeviceName: {device.ManikinName} - VirtualDeviceName:  {newVirtualSensor.DeviceName}. Id: {device.BluetoothUid} VirtualId: {newVirtualSensor.Id}");
            return newVirtualSensor;
        }

        private void RegisterManikinType(ManikinType manikinType)
        {
            // Enable Little Baby group level scoring if LittleBaby is used
            if (_config.UseLittleBabyScoringAtGroupLevelWhenAtLeastOneLittleBabyWasUsed && manikinType == ManikinType.LittleBaby)
            {
                _dominateManikinTypeGroupLevel = ManikinType.LittleBaby;
                // Rebuilds both contexts and every sensor's context so group-level scoring
                // switches at once.
                UpdateScoringContexts();
            }
        }

        /// <summary>
        /// Returns null both for a null id and for an id with no sensor, which callers treat as a
        /// turned-off sensor.
        /// </summary>
        private VirtualSensor GetVirtualSensorById(Guid? id)
        {
            if (id == null)
            {
                return null;
            }
            if (!_virtualSensors.TryGetValue(id.Value, out var result))
            {
                return null;
            }
            return result;
        }

        private void SubscribeToVirtualSensor(VirtualSensor virtualSensor)
        {
            // Forwarded with the virtual sensor as sender, so subscribers see which sensor raised
            // the event.
            virtualSensor.OnActiveLearner += (o, sample) =>
            {
                OnActiveLearner?.Invoke(o, sample);
            };
            virtualSensor.OnSensorInactive += (o, e) =>
            {
                OnInactiveLearner?.Invoke(o, e);
            };
        }

        /// <summary>
        /// Timestamp and data set type are read from the raw manufacturer bytes; UID data sets only
        /// set SensorId and are never passed to ProcessScanRecord.
        /// </summary>
        private static void AddNewScanrecord(VirtualSensor virtualSensor, byte[] scanRecord)
        {
            var timestamp = DataSetBase.DeserializeTimeStamp(scanRecord);
            var dataSetType = DataSetBase.DeserializeDataSetType(scanRecord);
            if (dataSetType == DataSetType.DataSetUid)
            {
                var uidDataSet = new UdiDataSet(scanRecord);
                virtualSensor.SensorId = uidDataSet.SensorId;
                return;
            }

            virtualSensor.ProcessScanRecord(dataSetType, timestamp, scanRecord);
        }

        /// <summary>
        /// Finishes every sensor's subsession without building or storing a result.
        /// </summary>
        public void DiscardDataAndStartNewSubsession()
        {
            foreach (var virtualSensor in _virtualSensors.Values)
            {
                virtualSensor.FinishSubsession();
            }
        }

        public void UpdateCellViewModels<T>(IList<T> sessionCells, Version latestFirmwareVersion, bool showDebugData) where T : class, IFeedbackCellData
        {
            lock (_scanResultLockObject)
            {
                foreach (var cell in sessionCells)
                {
                    var vSensor = GetVirtualSensorById(cell.BluetoothDeviceId);
                    // A cell whose Bluetooth id maps to no sensor is shown as off and never
                    // flagged as a duplicate name.
                    if (vSensor == null)
                    {
                        cell.SensorIsTurnedOff = true;
                        cell.MultipleManikinsWithThisName = false;
                    }
                    else
                    {
                        SetLiveHintOfImprovement(cell, vSensor);
                        cell.SensorIsTurnedOff = vSensor.SensorIsTurnedOff;
                        cell.SensorState = vSensor.SensorState;
                        // A missing level counts as not low; for example, 10 sets LowBattery and
                        // 11 does not.
                        cell.LowBattery = vSensor.BatteryLevel.HasValue && vSensor.BatteryLevel.Value <= 10;
                        cell.AnyActivity = vSensor.AnyLearnerActivityInSubsession;
                        // With an unknown firmware version, the cell keeps its earlier
                        // FirmwareUpToDate value.
                        if (vSensor.FirmwareVersion != null)
                        {
                            cell.FirmwareUpToDate = vSensor.FirmwareVersion >= latestFirmwareVersion;
                        }

                        // Raised on every call for each cell still marked out of date, not only
                        // the first time.
                        if (!cell.FirmwareUpToDate)
                        {
                            FoundManikinWithOutdatedFirmware?.Invoke(this, cell);
                        }

                        if (showDebugData)
                        {
                            cell.DebugData = new FeedbackCellDebugData(cell.BluetoothDeviceId, cell.Name, vSensor.LatestCompleteSample);
                        }
                    }
                }
            }
        }

        private void SetLiveHintOfImprovement(IFeedbackCellData cell, VirtualSensor virtualSensor)
        {
            if (virtualSensor == null)
            {
                cell.HintOfImprovement = null;
                return;
            }

            // Any exception is logged and the cell keeps its previous hint, so one failing sensor
            // does not stop the loop over cells.
            try
            {
                cell.HintOfImprovement = virtualSensor.GetLiveHintOfImprovement(_liveFeedbackContext);
            }
            catch (Exception ex)
            {
                LogLivePerformanceInterpretationErrors(cell, virtualSensor, ex);
            }
        }

        private void LogLivePerformanceInterpretationErrors(IFeedbackCellData cell, VirtualSensor virtualSensor, Exception ex)
        {
            var properties = new Dictionary<string, string>();
            // Serializing the cell, sensor or context can itself throw; the fallback logs the
            // error without properties, under a second code that marks this path.
            try
            {
                properties.Add("cell", JsonConvert.SerializeObject(cell));
                properties.Add("virtualSensor", JsonConvert.SerializeObject(virtualSensor));
                properties.Add("_liveFeedbackContext", JsonConvert.SerializeObject(_liveFeedbackContext));
                Log.Error("Failed to set hint of improvement", ex, "SHOI001", properties);
            }
            catch
            {
                Log.Error("Failed to set hint of improvement", ex, "SHOI002");
            }
        }

        /// <summary>
        /// Must run before StartBroadcastingRaceScore, because participation depends on the player
        /// ids stored here.
        /// </summary>
        public void PrepareForNewRace(IEnumerable<string> playerIds, SessionMode raceSessionMode, SessionType raceSessionType)
        {
            _racePlayerIds = playerIds;
            ScoringSessionType = raceSessionType;
            CurrentSessionMode = raceSessionMode;
            // The contexts follow the new mode, so the race is scored and filed as a race.
            UpdateScoringContexts();
            // One race context, built with LittleAnne as the manikin type whatever each sensor's
            // own type, is shared by all participants.
            var raceScoringContext = ScoringContextFactory.CreateScoringContextForType(_config, ScoringContextTypeResolver.ResolveLiveScoringContextType(raceSessionMode), raceSessionType, SettingsScoreThreshold, ManikinType.LittleAnne);
            foreach (var virtualSensor in VirtualSensorsThatParticipateInHeat)
            {
                virtualSensor.PrepareForNewRace(raceScoringContext);
            }
        }

        /// <summary>
        /// Evaluated again on each enumeration, so it reflects the current dictionary and player
        /// ids.
        /// </summary>
        IEnumerable<VirtualSensor> VirtualSensorsThatParticipateInHeat => _virtualSensors.Values.Where(ParticipatesInCurrentHeat);

        /// <summary>
        /// Matches by IdLabel, the same label later used as the sender of OnRaceScore.
        /// </summary>
        private bool ParticipatesInCurrentHeat(VirtualSensor virtualSensor)
        {
            return _racePlayerIds != null && _racePlayerIds.Contains(virtualSensor.IdLabel);
        }

        public void StartBroadcastingRaceScore()
        {
            foreach(var virtualSenor in VirtualSensorsThatParticipateInHeat)
            {
              virtualSenor.OnRaceStart();
            }
            // The returned task is not awaited, so this method returns before the first score is
            // sent.
            StartSendingRaceScore().ConfigureAwait(false);;
        }

        private async Task StartSendingRaceScore()
        {
            // Scores start only after every participant is active or 3 seconds have passed,
            // whichever is first.
            await AllRacePlayerStartedOrTimeOut();
            Log.Debug("First race scores");
            SendRaceScore();
            KeepSendingScoresWhileRaceIsOngoing();
        }

        private async Task AllRacePlayerStartedOrTimeOut()
        {
            var tokenSource = new CancellationTokenSource();
            var token = tokenSource.Token;
            var allPlayersStarted = AwaitAllRacePlayersStarted(token);
            // For example, if all players are active after 1.2 seconds, scoring starts then; if
            // one never starts, it starts after 3 seconds.
            var finishedTask = await Task.WhenAny(allPlayersStarted, Task.Delay(3000));
            if (finishedTask == allPlayersStarted)
            {
                Log.Debug("All virtual sensors became active before the time out.");
            }
            else
            {
                Log.Debug("Waiting for all learers to start race timed out");
                // Cancelling ends the 100 ms polling loop, which otherwise would keep running
                // after the timeout.
                tokenSource.Cancel();
            }
        }

        private async Task AwaitAllRacePlayersStarted(CancellationToken token)
        {
            Log.Debug("Awaiting learner start");
            while (true)
            {
                // All returns true for an empty set, so with no participants the wait ends on the
                // first check.
                var allActive = VirtualSensorsThatParticipateInHeat.All(m => m.PlayerIsActive);
                if (allActive || token.IsCancellationRequested)
                {
                    break;
                }

                await Task.Delay(100).ConfigureAwait(false);
            }
        }

        private void SendRaceScore()
        {
            Log.Debug("Sending Race scores");
            foreach (var virtualSensor in VirtualSensorsThatParticipateInHeat)
            {
                var score = virtualSensor.GetLiveRaceScore();
                OnRaceScore?.Invoke(virtualSensor.IdLabel, score);
            }
        }

        private void KeepSendingScoresWhileRaceIsOngoing()
        {
            // Fires every 500 ms; each tick checks the mode and stops and disposes the timer
            // itself once the mode is no longer Race.
            var raceScoreUpdateTimer = new Timer
            {
                AutoReset = true,
                Interval = 500
            };

            raceScoreUpdateTimer.Elapsed += (sender, args) =>
            {
                if (CurrentSessionMode != SessionMode.Race)
                {
                    Log.Debug("Stopped Sending Race Score Timer");
                    raceScoreUpdateTimer.Stop();
                    raceScoreUpdateTimer.Dispose();
                    return;
                }
                SendRaceScore();
            };
            raceScoreUpdateTimer.Start();
        }

        private void MakeAndStoreFinishedSubsessionFor(List<VirtualSensor> virtualSensorOfIntrest)
        {
            // Built before the result so that each sensor's subsession is finished before the
            // result is assembled.
            var individualResults = GetIndividualResults(virtualSensorOfIntrest);

            _latestSubsessionResult = SubSessionResultGenerator.GetResult(_subSessionScoringContext, 
                _modeStarted.Value, 
                _modeStopped.Value, 
                individualResults);

            // A result without activity is still kept as _latestSubsessionResult but is not added
            // to any list.
            if (!_latestSubsessionResult.HasAnyActivity())
            {
                return;
            }

            if (_config.StoreLowLevelData)
            {
                AddSamplesForResearch(_latestSubsessionResult, virtualSensorOfIntrest);
            }

            // The list is chosen from the result's scoring context rather than CurrentSessionMode.
            var mode = _latestSubsessionResult.Interpretation.ScoringContext.SessionMode;
            GetListToStoreSubsessionIn(mode).Add(_latestSubsessionResult);
        }
        
        private List<SubSessionDataSet> GetListToStoreSubsessionIn(SessionMode mode)
        {
            switch (mode)
            {
                case SessionMode.Race:
                    return _races;
                case SessionMode.Test:
                    return _tests;
                case SessionMode.Training:
                // Any mode other than Race or Test is stored as training.
                default:
                    return _trainings;
            }
        }

        /// <summary>
        /// Reads every sensor's running summary without finishing its subsession, uses the
        /// group-level context for all sensors, and ends the time range at the current time.
        /// </summary>
        internal SubSessionDataSet GetIntermediateResults()
        {
            var individualResults = new List<IndividualResult>();
            foreach (var virtualSensor in _virtualSensors.Values)
            {
                var intermediateSubsessionSummary = virtualSensor.GetIntermediateSubSessionSummary();
                var individualResult = new IndividualResult
                {
                    ManikinName = virtualSensor.DeviceName,
                    SensorId = virtualSensor.SensorId,
                    Interpretation = new PerformanceDataInterpretation(intermediateSubsessionSummary, _subSessionScoringContext)
                };
                if (individualResult.Interpretation.AnyActivity)
                {
                    individualResults.Add(individualResult);
                }
            }

            return SubSessionResultGenerator.GetResult(_subSessionScoringContext, _modeStarted.Value, DateTimeOffset.Now, individualResults);
        }

        private List<IndividualResult> GetIndividualResults(List<VirtualSensor> virtualSensorOfIntrest)
        {
            var individualResults = new List<IndividualResult>();
            foreach (var virtualSensor in virtualSensorOfIntrest)
            {
                // Called before SubSessionSummary is read below; sensors without activity are
                // finished too but left out of the results.
                virtualSensor.FinishSubsession();

                // Adapts the group-level summary context to this sensor's manikin type, so each
                // learner is judged for their own manikin.
                var context = ScoringContextFactory.ChangeDeviceType(_subSessionScoringContext, virtualSensor.ManikinType);

                var individualResult = new IndividualResult
                {
                    ManikinName = virtualSensor.DeviceName,
                    SensorId = virtualSensor.SensorId,
                    Interpretation = new PerformanceDataInterpretation(virtualSensor.SubSessionSummary, context)
                };

                if (individualResult.Interpretation.AnyActivity)
                {
                    individualResults.Add(individualResult);
                }
            }
            return individualResults;
        }

        private static void AddSamplesForResearch(SubSessionDataSet latestSubsessionResult, IEnumerable<VirtualSensor> virtualSensorOfIntrest)
        {
            var samples = new List<Sample>();
            foreach (var virtualSensor in virtualSensorOfIntrest)
            {
                var vSensorSamples = virtualSensor.GetLatestSamples();
                if(vSensorSamples == null)
                {
                    continue;
                }
                if(!vSensorSamples.Any())
                {
                    continue;
                }
                samples.AddRange(vSensorSamples);
            }

            // OrderBy is stable, so samples for the same manikin keep the order in which they were
            // added.
            latestSubsessionResult.Samples = samples.OrderBy(s => s.ManikinName).ToList();
        }

        /// <summary>
        /// Only sensors with learner activity in the current subsession are included, which sets
        /// who appears in test and included training results.
        /// </summary>
        private IEnumerable<VirtualSensor> GetActiveDevices()
        {
            return _virtualSensors.Values.Where(x => x != null &&
                                                     x.AnyLearnerActivityInSubsession);
        }
    }
}
