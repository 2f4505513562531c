using System;
using System.Collections.Generic;
using System.Linq;
using QCPR.AdvertisedData.Scoring.Context;
using QCPR.AdvertisedData.Scoring.DataCollection;
using QCPR.AdvertisedData.Scoring.Feedback;
using QCPR.AdvertisedData.Scoring.MissingDependencies;
using QCPR.AdvertisedData.Scoring.Records;
using QCPR.AdvertisedData.Scoring.Records.Dtos;
using QCPR.AdvertisedData.Scoring.Records.Mapping;
using QCPR.AdvertisedData.Scoring.Scoring;

namespace QCPR.AdvertisedData.Scoring
{
    /// <summary>
    /// Manage the data flow from sensors, perform calculations, and share feedback data.  
    /// </summary>
    public class DataManager
    {
        /// <summary>
        /// Manages the data collection.  This class manages when it is time for training, test, or race and what kind of data should be collected.
        /// As a user you will never interact with this class.
        /// </summary>
        SubSessionsDataCollector _subSessionsDataCollector;

       /// <summary>
       /// Sets up the data collection according to the provided config 
       /// </summary>
        public DataManager(ScoringConfig config)
        {
            // The id is created before anything else so every summary built later by this instance
            // carries the same value, including the CompleteScoringDataSet made in
            // FinishAndGetOveralSummary.
            SessionId = Guid.NewGuid();
            // Config must be assigned before the collector is created, because members such as
            // AnyDataToShowInOverallSummary and GetRetrospectiveScoringContext read Config and not
            // the constructor argument.
            ApplyConfig(config);
            MakeAndListenToDataCollector(config);

            // SessionStart is taken with local time after setup, so it is the moment the instance
            // became usable rather than when construction began.
            SessionStart = DateTimeOffset.Now;
        }

        /// <summary>
        /// The actual configuration that is used by the data collector.
        /// </summary>
        public ScoringConfig Config { get; private set; }

        /// <summary>
        /// Unique Id that identifies the current session
        /// </summary>
        public Guid SessionId { get; }

        #region Summary Scoring Results

        /// <summary>
        /// The summary results of the current session.  A session contains zero, one, or more tests, zero, one or more Races, eventually augmented with trainings.  
        /// </summary>
        internal CompleteScoringDataSet CompleteScoringDataSet { get; private set; }

        /// <summary>
        /// Final score data of the entire session as a Data Transfer Object (DTO) with all calculated properties as strings for easy and safe transport.  
        /// </summary>
        public ScoringDataSetDto ScoringDataSetDto { get; private set; }

        #endregion

        #region Status

        /// <summary>
        /// Set by StartTest and PrepareForNewRace and cleared only by StopTest. While it is true,
        /// ChooseLiveFeedback and StartTest return without doing anything.
        /// </summary>
        public bool TestOrRaceOngoing { get; private set; }

        /// <summary>
        /// SessionMode defines if we are in training, test or race mode.
        /// For BLS guidelines scoring (2010 & 2020) not applicable (Unknown) 
        /// </summary>
        public SessionMode SessionMode => _subSessionsDataCollector.CurrentSessionMode;

        /// <summary>
        /// The session type determines how and what to score and provide live feedback on.  The session type is selected when calling ChooseLiveFeedback, StartTest or PrepareForNewRace.
        /// </summary>
        public SessionType SessionTypeLiveFeedback => _subSessionsDataCollector.LiveFeedbackSessionType;

        /// <summary>
        /// The session type determines how and what to score and provide live feedback on.  The session type is selected when calling ChooseLiveFeedback, StartTest or PrepareForNewRace.
        /// </summary>
        public SessionType SessionTypeRecording => _subSessionsDataCollector.ScoringSessionType;

        /// <summary>
        /// Time that the current data manager instance was started.
        /// </summary>
        public DateTimeOffset SessionStart { get; }

        /// <summary>
        /// Duration of this ScoringDataSet since the session was started.
        /// </summary>
        public TimeSpan SessionDuration => DateTime.UtcNow - SessionStart;

        /// <summary>
        /// Time when data was last received from a sensor.  This signals if the dataCollector is collecting data in an ongoing session.
        /// </summary>
        public DateTimeOffset? LastLearnerActivity { get; private set; }

        /// <summary>
        /// Timespan since last sensor data was received.  This signals if the dataCollector is collecting data in an ongoing session.
        /// </summary>
        public TimeSpan? TimeSinceLastActivity => DateTime.UtcNow - LastLearnerActivity;

        #endregion

        #region Individual data from each compression or ventilation cycle

        #region Actual Scoring Data sets

        /// <summary>
        /// The results from the latest recording (the latest training, test or race)
        /// </summary>
        public SubSessionDataSet LatestRecording { get; private set; }

        /// <summary>
        /// The results from the latest recording (the latest training, test or race) as a Data Transfer Object (DTO) with all calculated properties as strings for easy and safe transport.  
        /// </summary>
        public SubSessionDataSetDto LatestRecordingDto { get; private set; }

        /// <summary>
        /// List of all trainings during the session.  Data needs to be explicitly included in sessionDataSessionSummaries.  Can be several training sessions between tests or races.
        /// </summary>
        public List<SubSessionDataSet> Trainings => _subSessionsDataCollector.Trainings;

        /// <summary>
        /// List of all tests during the session.  Usually one test, but data can be added to several individual tests in a session.
        /// </summary>
        public List<SubSessionDataSet> Tests => _subSessionsDataCollector.Tests;

        /// <summary>
        /// List of all races during the session.  Individuals racing against eachother, competing for highest score.
        /// </summary>
        public List<SubSessionDataSet> Races => _subSessionsDataCollector.Races;

        /// <summary>
        /// Determines if there is any data to share when Session has stopped.  Includes sessions when you have trained but not tested or raced.
        /// </summary>
        public bool AnyDataToShowInOverallSummary => GetQualifyingSubSessionDataSets().Any() || Config.IncludeTrainingData && LastLearnerActivity != null;
        #endregion

        #endregion

        /// <summary>
        /// During an ongoing test or race, each time a new sample is added it triggers this event.  Can be used for testing or other purposes that requires samples as they arrive.
        /// </summary>
        public event EventHandler<SampleDto> OnActiveLearner;

        /// <summary>
        /// Triggers that one or more sensors stopped sending data and should probably be considered removed from the scoringDataSet.
        /// </summary>
        public event EventHandler<string> OnInactiveLearner;

        /// <summary>
        /// Triggers if race score have benn enabled.  Reports values between 0 and 100. 
        /// </summary>
        public event EventHandler<int> OnRaceScore;

        /// <summary>
        /// Triggers if a manikin without the latest/target firmware is found.  Useful for triggering firmware updates etc.
        /// </summary>
        public event EventHandler<IFeedbackCellData> FoundManikinWithOutdatedFirmware;

        /// <summary>
        /// Change what to provide live feedback on in your UI.  Default setting is SessionType.DetermineBasedOnCompressionAndVentilations which guides you based on what it sees in your data.   
        /// </summary>
        /// <param name="type">What to provide feedback for, options:
        ///                     ThirtyTwo
        ///                     ThirtyTwoWithFeedback
        ///                     ThirtyTwoWithFirstCyclesAsObservation
        ///                     SixtyFourWithTwoCyclesObservationThenStop
        ///                     CompressionsOnly
        ///                     VentilationsOnly
        ///                     DetermineBasedOnCompressionAndVentilations
        /// </param>
        /// <param name="scoreThresholdFeedback">which score threshold you want feedback to be designed for.  makes the speedometer and such changing colours at different levels.  Note that all full cycles are also colour coded according to your threshold.  Options: 85, 100</param>
        public void ChooseLiveFeedback(SessionType type, int scoreThresholdFeedback)
        {
            // Live feedback is locked during a test or race, because StartTest has already set
            // LiveFeedbackSessionType to the scoring type. Changing it here would make the live
            // view disagree with what is being recorded.
            if (TestOrRaceOngoing)
                return;

            // Only concrete session types are accepted for live feedback.
            // DetermineBasedOnCompressionAndVentilations and Unknown throw, even though the
            // parameter documentation lists the first as an option.
            if (type == SessionType.DetermineBasedOnCompressionAndVentilations || type == SessionType.Unknown)
                throw new NotImplementedException(
                    $"Unsupported live feedback SessionType: {type}");

            _subSessionsDataCollector.LiveFeedbackSessionType = type;
            _subSessionsDataCollector.SettingsScoreThreshold = scoreThresholdFeedback;
            // The live scoring context is rebuilt after both the type and the threshold are set,
            // so it never reflects just one of the two changes.
            _subSessionsDataCollector.UpdateLiveScoringContext();
        }

        /// <summary>
        /// Makes the data collector receive cpr sensor information
        /// </summary>
        /// <typeparam name="T">Type of your IFeedbackCellData instances, usually List of viewmodels</typeparam>
        /// <param name="sensor">Your implementation of ISensor.  The information of this data is updated before used internally.</param>
        /// <param name="cellDatas">The list of IFeedbackCellData instances implemented in your user interface.  Usually a list of view models representing the individual 
        /// darts on your screen</param>
        public void ProcessData<T>(ISensor sensor, IList<T> cellDatas) where T : IFeedbackCellData
        {
            _subSessionsDataCollector.AddDeviceAndScanrecord(sensor, cellDatas);
        }

        /// <summary>
        /// Prepare new FeedbackCellData and ISensor instances for internal comparison with the user interface grid cells.  Includes several checks to see if the manikins firmware is up to date etc.
        /// Subscribe to SessionMode message to follow any other state changes.  
        /// </summary>
        /// <typeparam name="T">Type of your IFeedbackCellData instances, usually List of viewmodels</typeparam>
        /// <param name="sessionCells">The list of your user interface cells with concrete implementation of IFeedBackCellData</param>
        /// <param name="latestFirmwareVersion">Your latest firmware version.  Used to compare if any of the sensors/manikins connected has outdated firmware.</param>
        /// <param name="addDebugData">Add debug data to the cell view models to make it easier to debug why a sensor does not show in the correct color or if none is found, why not </param>
        public void SetLiveFeedback<T>(IList<T> sessionCells, Version latestFirmwareVersion = null, bool addDebugData = false) where T : class, IFeedbackCellData
        {
             _subSessionsDataCollector.UpdateCellViewModels(sessionCells, latestFirmwareVersion, addDebugData);
        }

        /// <summary>
        /// Starts the collector with a SessionMode of Test.  Data is collected an analyzed in a dedicated test session until its stopped calling StopTest method.
        /// </summary>
        /// <param name="type">What to provide feedback for, options:
        ///                     ThirtyTwo
        ///                     ThirtyTwoWithFeedback
        ///                     ThirtyTwoWithFirstCyclesAsObservation
        ///                     SixtyFourWithTwoCyclesObservationThenStop
        ///                     CompressionsOnly
        ///                     VentilationsOnly
        ///                     DetermineBasedOnCompressionAndVentilations
        /// </param>
        public void StartTest(SessionType type)
        {
            if (TestOrRaceOngoing)
                return;

            // Whatever was running, normally a training, is closed first so its data stays in its
            // own list and does not leak into the test.
            _subSessionsDataCollector.FinishSubsession();

            _subSessionsDataCollector.ScoringSessionType = type;
            // Live feedback is forced to the test type, so the learner sees feedback for exactly
            // what is being scored.
            _subSessionsDataCollector.LiveFeedbackSessionType = type;
            _subSessionsDataCollector.CurrentSessionMode = SessionMode.Test;
            // Scoring contexts are rebuilt only after the type and mode are both set, because they
            // depend on both.
            _subSessionsDataCollector.UpdateScoringContexts();

            // The flag is raised last, so the early return above cannot stop the setup half way.
            TestOrRaceOngoing = true;
        }

        /// <summary>
        /// Stops a test and reverts back to a SessionMode of Training.  Scoring results is available after calling this method.
        /// </summary>
        public void StopTest(string groupTag = null)
        {
            // Also used to end a race, as PrepareForNewRace describes. It runs even when no test
            // or race is ongoing, so calling it during training closes that training and returns
            // its results.
            LatestRecording = _subSessionsDataCollector.GetResultsAndContinueWithTrainingMode(groupTag);
            // The DTO is mapped once here and stored, so LatestRecordingDto always matches
            // LatestRecording until the next stop.
            LatestRecordingDto = Mapper.Map<SubSessionDataSetDto>(LatestRecording);
            TestOrRaceOngoing = false;
        }

        /// <summary>
        /// Prepares the collector for a new Race.  Race starts when AtRaceGo is called, ends when Test is called to stop the race and get the results.
        /// </summary>
        public void PrepareForNewRace(IEnumerable<string> playerIds, SessionType raceSessionType)
        {
            // The flag is raised before the collector is prepared, and no earlier subsession is
            // finished here, unlike StartTest. Nothing checks whether a test or race is already
            // ongoing.
            TestOrRaceOngoing = true;
            _subSessionsDataCollector.PrepareForNewRace(playerIds, SessionMode.Race, raceSessionType);
        }

        /// <summary>
        /// Race score broadcasting starts only here, so OnRaceScore does not fire between
        /// PrepareForNewRace and this call.
        /// </summary>
        public void AtRaceGo()
        {
            _subSessionsDataCollector.StartBroadcastingRaceScore();
        }

        /// <summary>
        /// Gives a summary of the ongoing subsession so far.  Useful for displaying feedback even when the test is still ongoing.
        /// </summary>
        /// <returns></returns>
        public SubSessionDataSetDto GetIntermediateSummaryOfOngoingSubSession()
        {
            var intermediateResults = _subSessionsDataCollector.GetIntermediateResults();
            return Mapper.Map<SubSessionDataSetDto>(intermediateResults);
        }


        /// <summary>
        /// When finished with a series of tests, call this to get the summary of the complete series.
        /// </summary>
        /// <returns>ScoringSessionSummaryDto with all information in a string format ready for DTO in json, async web api etc.</returns>
        public ScoringDataSetDto FinishAndGetOveralSummary()
        {
            // The running subsession is closed first so its data is in the Trainings, Tests or
            // Races lists before they are read below.
            _subSessionsDataCollector.FinishSubsession();

            var qualifyingSubSessionDataSets = GetQualifyingSubSessionDataSets();

            
            // The collector's own lists are attached directly, so later activity on this
            // DataManager can still change the lists this data set refers to.
            var scoringDataSet = new CompleteScoringDataSet(SessionId)
            {
                Trainings = _subSessionsDataCollector.Trainings,
                Tests = _subSessionsDataCollector.Tests,
                Races = _subSessionsDataCollector.Races,
                SessionSummary =
                {
                    SessionStart = SessionStart,
                    SessionEnd = DateTimeOffset.Now
                },
                Config = Config,
                QualifyingSubSessions = qualifyingSubSessionDataSets
            };

            // Checks every individual result in every qualifying subsession. An empty selection
            // gives false, and the group is then scored as Adult.
            var containsLittleBabyScoring = qualifyingSubSessionDataSets
                .Any(q => q.IndividualResults.Any(r => r.Interpretation.ScoringContext.ManikinType == ManikinType.LittleBaby));

            // LittleBaby group scoring needs both the config switch and at least one LittleBaby
            // result. Otherwise Adult is used, even when every learner used a LittleBaby.
            var dominateManikinType = Config.UseLittleBabyScoringAtGroupLevelWhenAtLeastOneLittleBabyWasUsed && containsLittleBabyScoring
                ? ManikinType.LittleBaby
                : ManikinType.Adult;

            var retrospectiveScoringContext = GetRetrospectiveScoringContext(dominateManikinType);

            // Individual summaries use the single retrospective context, so everyone is rescored
            // with the dominant manikin type and not the type each person used.
            scoringDataSet.IndividualsSummaries = StatisticsGenerator.GetIndividualSessionSummaries(qualifyingSubSessionDataSets, retrospectiveScoringContext);

            if (Config.StoreLowLevelData)
            {
                // Samples are flattened across subsessions in start order, then sorted by manikin
                // name and first-received time. For example, manikin "09" samples from a test and
                // a later race end up next to each other, oldest first.
                var orderedSessions = qualifyingSubSessionDataSets.OrderBy(q => q.Start)
                    .SelectMany(q => q.Samples)
                    .OrderBy(s => s.ManikinName).ThenBy(s => s.FirstDataReceived);

                scoringDataSet.Samples = orderedSessions.ToList();
            }
            
            // This holds the number of individual summaries, and that count is what gets passed on
            // to SetSessionSummary.
            var averageScoreResult = scoringDataSet.IndividualsSummaries.Count;
            
            StatisticsGenerator.SetSessionSummary(qualifyingSubSessionDataSets, averageScoreResult, scoringDataSet.SessionSummary, retrospectiveScoringContext);
            CompleteScoringDataSet = scoringDataSet;
            ShowPackageSummary();

            var scoringDataSetDto = Mapper.Map<ScoringDataSetDto>(scoringDataSet);
            // Runs on the DTO after mapping, so summary scores in ScoringDataSetDto can differ
            // from the ones in CompleteScoringDataSet.
            ScoreOverride.OverrideSummaryScoresToMatchWeightedAverageScores(scoringDataSetDto, qualifyingSubSessionDataSets);

            ScoringDataSetDto = scoringDataSetDto;

            return ScoringDataSetDto;
        }

        private ScoringContext GetRetrospectiveScoringContext(ManikinType dominateManikinType)
        {
            var scoringContextType =
                ScoringContextTypeResolver.ResolveSummaryScoringContextType(SessionMode.RetroSpective);
            var sessionType = Config.ProcessSummariesAs;
            // Uses the threshold last chosen in ChooseLiveFeedback, so the summary follows the
            // live feedback threshold rather than a separate config value.
            var score85Threshold = _subSessionsDataCollector.SettingsScoreThreshold;

            var retrospectiveScoringContext = ScoringContextFactory.CreateScoringContextForType(Config,
                scoringContextType,
                sessionType,
                score85Threshold,
                dominateManikinType);
            return retrospectiveScoringContext;
        }

        /// <summary>
        /// Apply your configuration to customize scoring and feedback according to your needs
        /// </summary>
        /// <param name="config"></param>
        private void ApplyConfig(ScoringConfig config)
        {
            Config = config;
            // Both the debug and info console logs are driven by one config flag.
            Log.ShowDebug = config.ShowDataCollectionInfoInConsole;
            Log.ShowInfo = config.ShowDataCollectionInfoInConsole;
        }

        /// <summary>
        /// Instantiate and listen to the dataCollector.  Wire up events and send data to service modules.
        /// </summary>
        /// <param name="config"></param>
        private void MakeAndListenToDataCollector(ScoringConfig config)
        {
            // Replaces any earlier collector. It is called only from the constructor, so each
            // DataManager has exactly one.
            _subSessionsDataCollector = new SubSessionsDataCollector(config);

            // Collector events are passed on only through wrappers, so callers subscribe to this
            // class and never see the internal collector.
            _subSessionsDataCollector.OnActiveLearner += OnOnActiveLearner;

            _subSessionsDataCollector.OnInactiveLearner += (o, e) =>
            {
                OnInactiveLearner?.Invoke(o, e);
            };

            _subSessionsDataCollector.OnRaceScore += (id, score) => { OnRaceScore?.Invoke(id, score); };

            _subSessionsDataCollector.FoundManikinWithOutdatedFirmware +=
                (o, e) => FoundManikinWithOutdatedFirmware?.Invoke(o, e);
        }

        private void OnOnActiveLearner(object sender, Sample sample)
        {
            // The sample is mapped to a DTO before it leaves the library, so subscribers never get
            // the internal Sample object.
            var dto = Mapper.Map<SampleDto>(sample);
            OnActiveLearner?.Invoke(sender, dto);
            // Activity time is recorded after subscribers run. If a handler throws,
            // LastLearnerActivity is not updated for that sample.
            LastLearnerActivity = DateTimeOffset.Now;
        }

        /// <summary>
        /// Builds a new list every call, in the order trainings (only when IncludeTrainingData is
        /// set), tests, then races. The result is empty when nothing has been recorded.
        /// </summary>
        private List<SubSessionDataSet> GetQualifyingSubSessionDataSets()
        {
            var contributingSessions = new List<SubSessionDataSet>();

            if (Config.IncludeTrainingData)
                contributingSessions.AddRange(_subSessionsDataCollector.Trainings);

            contributingSessions.AddRange(_subSessionsDataCollector.Tests);
            contributingSessions.AddRange(_subSessionsDataCollector.Races);
            return contributingSessions;
        }
        
        // ReSharper disable once MemberCanBePrivate.Global
        internal void ShowPackageSummary()
        {
            // Reads static SampleCollector counters, so the figures are not limited to this
            // DataManager instance.
            var dataCollectorPackageInfo = "DataCollector Package summary:" + Environment.NewLine +
                              $"Device: {SampleCollector.DeviceInfoPackages} " + Environment.NewLine +
                              $"Scoring:{SampleCollector.ScoringPackages} " + Environment.NewLine +
                              $"Statistics:{SampleCollector.StatisticsPackages} " + Environment.NewLine +
                              $"UniqueSets:{SampleCollector.UniqueSets}";
            Console.WriteLine(dataCollectorPackageInfo);
        }
    }
}
