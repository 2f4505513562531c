/*
 * Assembles scan records of three kinds (scoring, statistics and device info) into complete
 * performance samples, keyed by the timestamp each record carries. ProcessScanRecord passes each
 * record through two timestamp checks: one across all kinds, where a lower value means the sensor
 * restarted, and one per kind, where a repeated value is a duplicate. Accepted records are stored
 * in LatestPackages, and device-info records also refresh battery, firmware and sensor state. Once
 * all three kinds carry the same timestamp, the set becomes a sample plus its increment over the
 * previous sample. Reset restarts the timestamp tracking.
 */
using System;
using QCPR.AdvertisedData.Scoring.MissingDependencies;

namespace QCPR.AdvertisedData.Scoring.DataCollection
{
    class SampleCollector
    {
        private readonly ManikinType _manikinType;

        private DataSetType _currentDataSetType;

        private SensorState _previousSensorState;

        private byte[] _currentScanRecord;

        /// <summary>
        /// Timestamp of the last accepted record of each kind; a set is complete when all three are
        /// equal.
        /// </summary>
        private int _timeStampLastDeviceInfoPackage;

        private int _timeStampLastScoringPackage;

        private int _timeStampLastStatisticsPackage;

        /// <summary>
        /// These counters are shared by every instance and never cleared here; each counts accepted
        /// records of its kind, and UniqueSets counts complete sets.
        /// </summary>
        public static int DeviceInfoPackages;
        public static int ScoringPackages;
        public static int StatisticsPackages;
        public static int UniqueSets;



        public SampleCollector(ManikinType manikinType)
        {
            _manikinType = manikinType;
            Reset();
        }

        public PackageCollection LatestPackages { get; private set; }

        public PerformanceData LatestCompleteSample { get; private set; }

        public PerformanceData PreviousSample { get; private set; }

        public PerformanceData Increment { get; private set; }

        public int LastTimestamp { get; private set; }

        public Version FirmwareVersion { get; private set; }

        public int? BatteryLevel { get; private set; }

        public SensorState SensorState { get; private set; }

        /// <summary>
        /// Builds a new instance on each read, so no two callers share one empty record.
        /// </summary>
        private static PerformanceData EmptyRecord
        {
            get
            {
                return new PerformanceData();
            }
        }

        public DataStatus ProcessScanRecord(DataSetType dataSetType, int currentTimeStamp, byte[] scanRecord)
        {
            // An unknown packet is dropped before its timestamp is taken, or a stray value in its
            // bytes 5-8 would make the manikin's next packets look like a restart.
            if (dataSetType == DataSetType.Unknown)
                return DataStatus.Unknown;
            _currentDataSetType = dataSetType;
            _currentScanRecord = scanRecord;
            // An equal timestamp passes, since the three kinds of one set carry the same value. On
            // a lower one nothing is stored and LastTimestamp stays put, so any later record below
            // the old value is also reported as a reset.
            if (CompareTimeStamps(currentTimeStamp, LastTimestamp) == TimeStampComparision.Reset)
                return DataStatus.SensorReset;
            LastTimestamp = currentTimeStamp;

            // Scoring, statistics and device info all stamped 10 give PartialSample,
            // PartialSample, CompleteSample. A second scoring record at 10 then gives
            // DuplicateData, and one at 9 gives SensorReset.
            if (CompareTimestampForSpecificDataSet() == TimeStampComparision.Newer)
            {
                AddScanRecord();

                // This is reported only on the change into InActive, so the sample is not
                // completed for that packet. The state is taken as seen at once, so the scoring and
                // statistics packets of the same set don't report the change again.
                if (SensorState == SensorState.InActive
                    && _previousSensorState != SensorState.InActive)
                {
                    _previousSensorState = SensorState;
                    return DataStatus.SensorBecameInactive;  // Cpr long break, sensor turned off
                }

                // This is checked only after the inactive case, so the record reporting that
                // change never completes a set.
                if (CheckIfAllTimeStampsMatch())
                {
                    ProcessCompleteSet();
                    UniqueSets++;
                    return DataStatus.CompleteSample;
                }

                return DataStatus.PartialSample;
            }

            return DataStatus.DuplicateData;
        }


        /// <summary>
        /// Stores the record in its slot of LatestPackages and moves that kind's timestamp to
        /// LastTimestamp, which already holds this record's stamp.
        /// </summary>
        private void AddScanRecord()
        {

            switch (_currentDataSetType)
            {
                case DataSetType.DataSetScoring:
                    LatestPackages.SetOrUpdateRawScoringData(_currentScanRecord);
                    _timeStampLastScoringPackage = LastTimestamp;
                    ScoringPackages++;
                    break;

                case DataSetType.DataSetStatistics:
                    LatestPackages.SetOrUpdateRawStatisticsData(_currentScanRecord);
                    _timeStampLastStatisticsPackage = LastTimestamp;
                    StatisticsPackages++;
                    break;

                case DataSetType.DeviceInfo:
                    LatestPackages.SetOrUpdateDeviceInfoData(_currentScanRecord);
                    _timeStampLastDeviceInfoPackage = LastTimestamp;
                    ProcessMetaData();
                    DeviceInfoPackages++;
                    break;

                default:
                    var notImplementedException = new NotImplementedException(
                      $"Does not support the procession of {nameof(DataSetType)}: {_currentDataSetType}");
                    Log.Error("Something failed during package receive", notImplementedException, "VSDST01");
                    break;
            }

        }

        private void ProcessMetaData()
        {
            // The old state is saved before the new one is read, which lets ProcessScanRecord
            // detect the change into InActive.
            _previousSensorState = SensorState;

            var metaInfo = LatestPackages.ExtractPackageMetaInfo();
            BatteryLevel = metaInfo.BatteryLevel;
            FirmwareVersion = metaInfo.FirmwareVersion;
            SensorState = metaInfo.SensorState;
        }

        private void ProcessCompleteSet()
        {
            // After Reset the previous sample is an empty record, so the first increment is taken
            // against it.
            PreviousSample = LatestCompleteSample;
            LatestCompleteSample = GetCurrentSample();

            Increment = PerformanceData.Subtract(LatestCompleteSample, PreviousSample);
        }

        /// <summary>
        /// Sets every timestamp to int.MinValue so the next record of any kind counts as newer.
        /// Sensor state, firmware, battery, PreviousSample and Increment keep their values.
        /// </summary>
        public void Reset()
        {
            LatestPackages = new PackageCollection(_manikinType);
            LatestCompleteSample = EmptyRecord;

            LastTimestamp = int.MinValue;
            _timeStampLastScoringPackage = int.MinValue;
            _timeStampLastDeviceInfoPackage = int.MinValue;
            _timeStampLastStatisticsPackage = int.MinValue;
        }

        public PerformanceData GetCurrentSample()
        {

            PerformanceData data;
            // Without all raw data, an estimate is built from what is stored using
            // FirmwareVersion, which is null until a device-info record arrives. A null estimate
            // becomes an empty record.
            if (!LatestPackages.HasAllRawData)
            {
                data = LatestPackages.EstimatePerformanceData(FirmwareVersion);
                if (data == null)
                    return EmptyRecord;
            }
            else
            {
                data = LatestPackages.PerformanceData;
            }

            return data;
        }

        #region Helpers

        private static TimeStampComparision CompareTimeStamps(int current, int previous)
        {
            if (current > previous) return TimeStampComparision.Newer;
            if (current < previous) return TimeStampComparision.Reset;
            // Equal is neither newer nor a reset; each caller decides what it means.
            return TimeStampComparision.Equal;
        }

        private TimeStampComparision CompareTimestampForSpecificDataSet()
        {
            switch (_currentDataSetType)
            {
                case DataSetType.DataSetScoring:
                    return CompareTimeStamps(LastTimestamp, _timeStampLastScoringPackage);

                case DataSetType.DataSetStatistics:
                    return CompareTimeStamps(LastTimestamp, _timeStampLastStatisticsPackage);

                case DataSetType.DeviceInfo:
                    return CompareTimeStamps(LastTimestamp, _timeStampLastDeviceInfoPackage);

                default:
                    var notImplementedException = new NotImplementedException(
                      $"Does not support the procession of {nameof(DataSetType)}: {_currentDataSetType}");
                    // Any other kind is logged and reported as Reset, which ProcessScanRecord
                    // turns into DuplicateData; by then LastTimestamp has already moved to this
                    // record's stamp.
                    Log.Error("Something failed during package receive", notImplementedException, "VSDST02");
                    return TimeStampComparision.Reset;
            }

        }

        private bool CheckIfAllTimeStampsMatch()
        {
            // All three start at int.MinValue, but this runs after AddScanRecord has moved one of
            // them, so a set completes only once each kind has arrived with the same stamp.
            return (_timeStampLastScoringPackage == _timeStampLastStatisticsPackage)
                && (_timeStampLastStatisticsPackage == _timeStampLastDeviceInfoPackage);
        }
        #endregion
    }
}
