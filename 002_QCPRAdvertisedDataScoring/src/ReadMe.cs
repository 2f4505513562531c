using System;
using System.Collections.Generic;
using System.Linq;
using QCPR.AdvertisedData.Scoring.Context;
using QCPR.AdvertisedData.Scoring.DataCollection;
using QCPR.AdvertisedData.Scoring.Feedback;
using QCPR.AdvertisedData.Scoring.Records.Dtos;

namespace QCPR.AdvertisedData.Scoring
{
    /// <summary>
    /// Use this code as an example of how to use the SELDETO.AdvertisedData.Scoring package.
    /// Tips:  use ctrl+U+U to unbracket all methods
    /// </summary>
    public class ReadMe
    {
        /// <summary>
        /// Your list of UI cells implementing IFeedbackCellData that represent the screen cells in your UI
        /// </summary>
        public List<YourFeedbackCell> YourFeedbackCells;

        /// <summary>
        /// The DataManager class handles data collection and all scoring and feedback calculations  
        /// </summary>
        public DataManager DataManager;

        /// <summary>
        /// Shows the expected order of calls: setup first, trainings and tests in between, and the
        /// overall summary last, after every subsession has been stopped.
        /// </summary>
        public ReadMe()
        {
            Prepare();
            Train();
            RunTest();
            Train();
            RunTest();
            RunRace();
            Finish();
        }

        public void Prepare()
        {
            PrepareYourFeedbackCells();
            PrepareTheDataCollector();
            // Subscribe before any data is passed in, or the first samples and firmware events are
            // missed.
            SubScribeToEvents();
        }
        
        /// <summary>
        /// Prepare your cells by providing access to the cell list.  Use an indexer and move around in the cell list instead of shifting cells around. 
        /// </summary>
        public void PrepareYourFeedbackCells()
        {
            // The list starts empty, so ProcessData has no cell to pair a sensor with until your
            // UI adds cells.
            YourFeedbackCells = new List<YourFeedbackCell>();
        }

        /// <summary>
        /// Create and customize the configuration.  Then create the DataManager to start using it. 
        /// </summary>
        public void PrepareTheDataCollector()
        {
            var scoringConfig =
                new ScoringConfig(ScoringAndFeedbackProfile.CommunityResponders)
                {
                    ShowDataCollectionInfoInConsole = true,
                    UseLittleBabyScoringAtGroupLevelWhenAtLeastOneLittleBabyWasUsed = false
                };
            // Config is applied in the constructor, so set every option before creating the
            // DataManager.
            DataManager = new DataManager(scoringConfig);
        }

        public void SubScribeToEvents()
        {
            DataManager.FoundManikinWithOutdatedFirmware += (sender, s) =>
            {
                // trigger action where s is whatever IFeedbackCellData object with outdated firmware found.  Action trigger can be anything, updata UI, call e-service.
            };

            DataManager.OnActiveLearner += (virtualSensor, sample) =>
            {
                // triggers each time data from an active manikin is received.  Sharable event.
            };

            DataManager.OnInactiveLearner += (virtualSensor, sensorId) =>
            {
                //  triggers each time sensor/manikin data stolled or became inactive.  sensorId is a virtual sensor Guid that identifies a unique sensor if several same brand manikins are used in parallell 
            };
        }

        /// <summary>
        /// Training is ongoing without test or race active.
        /// Live feedback is all provided in this method
        /// </summary>
        public void Train()
        {
            // The live feedback type is chosen before data arrives. This call is ignored while a
            // test or race is ongoing.
            ChangeLiveFeedback();
            PassInDataFromSensor();
            // The grid is updated after data is passed in, so cells reflect the newest sensor
            // data.
            UpdateLiveGridCells();

            var trainingSummary = DataManager.GetIntermediateSummaryOfOngoingSubSession();
        }
       

        /// <summary>
        /// Change the Feedback Session Type if you want live feedback as you are providing ventilations etc.
        /// </summary>
        public void ChangeLiveFeedback()
        {
            // 85 and 100 are the documented options, and the choice also sets the threshold used
            // for the overall summary.
            int scoreThresholdFeedback = 85; // 85 or 100
            DataManager.ChooseLiveFeedback(SessionType.VentilationsOnly, scoreThresholdFeedback);
        }

        /// <summary>
        /// Pass in data from a sensor.  The data manager receives this data in bunch so it can compare how well it pairs with any of the cells in the YourFeedbackCells collection. 
        /// </summary>
        public void PassInDataFromSensor()
        {
            // A new BluetoothUid is made on each call, so every call looks like a different
            // device.
            var yourSensor = new YourSensorData
            {
                BluetoothUid = Guid.NewGuid(),
                ManikinName = "09",
                ManufacturerData = new byte[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20 },
                ManikinType = ManikinType.LittleBaby
            };

            DataManager.ProcessData(yourSensor, YourFeedbackCells);
        }

        /// <summary>
        /// Call this method when your process is finished (pass in all sensor data for all cells in your session)
        /// </summary>
        public void UpdateLiveGridCells()
        {
            // Manikins reporting any other firmware version than this one may raise
            // FoundManikinWithOutdatedFirmware.
            var newestFirmwareVersion = new Version(1, 2, 3, 4);
            bool addDebugData = true;
            DataManager.SetLiveFeedback(YourFeedbackCells, newestFirmwareVersion, addDebugData);
        }

        public void RunTest()
        {
            // ThirtyTwo is used for both scoring and live feedback until StopTest is called.
            DataManager.StartTest(SessionType.ThirtyTwo);

            // ongoing test..

            DataManager.GetIntermediateSummaryOfOngoingSubSession();

            // Results exist only after this call. LatestRecordingDto keeps the previous recording
            // until then.
            DataManager.StopTest();

            var individualResultDtos = DataManager.LatestRecordingDto.IndividualResults;
            // First throws if no learner has rank 1, for example when the test got no data. Max
            // throws on an empty list.
            var individualResultDto = individualResultDtos.First(i => i.CprScoreRank == 1);
            var worstRank = individualResultDtos.Max(i => i.CprScoreRank);
            var individualResultWithWorstScore = individualResultDtos.First(i => i.CprScoreRank == worstRank);

            var appreciatedCompressions =
                individualResultDtos.First(i => i.CompressionScoreRank == 1);

            var appreciatedVentilations =
                individualResultDtos.First(i => i.VentilationScoreRank == 1);

            var scoreMeanWithoutDecimals = individualResultWithWorstScore.ScoreLevelZeroDecimals;
        }

        private void RunRace()
        {
            // make sure to subscribe to and handle the score event
            DataManager.OnRaceScore += (blueToothId, score) =>
            {
                // if you allow score being revealed, then show until finished...
            };
            var blueToothIdAsSensorId1 = Guid.NewGuid().ToString();
            var blueToothIdAsSensorId2 = Guid.NewGuid().ToString();
            var playerIds = new List<string> { blueToothIdAsSensorId1, blueToothIdAsSensorId2 };

            // The player ids must match the ids the race uses for sensors, here the string form of
            // a Guid.
            DataManager.PrepareForNewRace(playerIds, SessionType.CompressionsOnly);
            DataManager.AtRaceGo();

            // eventually pass in data..
            PassInDataFromSensor();

            // Races are ended with StopTest too. That also clears TestOrRaceOngoing and stores the
            // results in LatestRecording.
            DataManager.StopTest(); // stop race and get results

            var useal = DataManager.LatestRecordingDto;
        }

        public void Finish()
        {
            // Skips the summary when no test or race exists and no training activity counts, which
            // avoids an empty summary.
            if (!DataManager.AnyDataToShowInOverallSummary)
                return;

            var scoringDataSetDto = DataManager.FinishAndGetOveralSummary();
            var overall = scoringDataSetDto.SessionSummary;
            // Ties can give more than one learner rank 1, so this can return several summaries.
            var topPerformers = scoringDataSetDto.IndividualsSummaries.Where(i => i.CprScoreRank == 1);
        }

       
        // Add your version of the YourFeedbackCell with same listed properties.
        public class YourFeedbackCell : IFeedbackCellData
        {
            // The sensor has a bluetooth mac address in mobile phones etc instead of mac address.
            // The bluetooth can change however sometimes for very short time, therefore we do not want to set the bluetooth id here, but keep track of the sensor id.
            // Set this value from a sensor attached when passing in the data.
            public Guid? BluetoothDeviceId { get; set; }

            /// <summary>
            /// Keeps a stable identity for the sensor while its Bluetooth id briefly changes.
            /// </summary>
            public string SensorId { get; set; }

            // Determines if the manikin the sensor is attached to has the latest firmware version, quality of compressions rely on this
            public bool FirmwareUpToDate { get; set; }

            // Determines the manikin battery voltage
            public bool LowBattery { get; set; }
            public SensorState SensorState { get; set; }
            public bool SensorIsTurnedOff { get; set; }
            public string Name { get; set; }

            // If multi scoring is enabled and the manikin name shares name with one or more other manikins that gets data simultaneously
            public bool MultipleManikinsWithThisName { get; set; }

            // Determines if the cell should be color coded as having activity or not.  
            public bool AnyActivity { get; set; }

            // If you wnat to use a common color code along with score specific information like percentage that shows if you need to improve compressions or ventilations
            public HintOfImprovement? HintOfImprovement { get; set; }

            // if addDebugData is set true when calling SetLiveFeedback method then this property is also set.  usefull when analyzign why your cell did not get a color etc.
            public FeedbackCellDebugData DebugData { get; set; }
        }

        /// <summary>
        /// Add your version of the ISensor interface with same properties to your scanned cpr data wrapper class
        /// </summary>
        private class YourSensorData : ISensor
        {
            public ManikinType ManikinType { get; set; }
            public Guid BluetoothUid { get; set; }
            public string ManikinName { get; set; }
            public byte[] ManufacturerData { get; set; }
        }
    }
}
