/*
 * Keeps the latest device-info, scoring and statistics scan records for one manikin, parses each
 * into its dataset, and merges the parsed values into a sample-level PerformanceData. Each
 * SetOrUpdate call replaces the stored raw bytes and reparses that one packet. The device-info
 * call also stores the firmware version that later scoring parses use, so it should come before
 * SetOrUpdateRawScoringData. PerformanceData returns a result only once all three datasets exist,
 * while EstimatePerformanceData reparses whatever raw records are held and fills in the fields it
 * can. The manikin type is fixed at construction and passed to every device-info and scoring
 * parse.
 */
using System;

namespace QCPR.AdvertisedData.Scoring.DataCollection
{
    internal class PackageCollection
    {
        private readonly bool _isLittleAnneManikin;

        /// <summary>
        /// Null until a device-info record has been set, and also null when that record's type byte
        /// is not DeviceInfo.
        /// </summary>
        private Version _firmwareVersion;
        private DeviceInfoDataSet _deviceInfoDataset;
        private ScoringDataSet _scoringDataset;
        private StatisticsDataSet _statisticsDataset;

        /// <summary>
        /// Raw records are kept apart from the datasets so that EstimatePerformanceData can parse
        /// them again.
        /// </summary>
        private byte[] _deviceInfoRaw;
        private byte[] _scoringRaw;
        private byte[] _statisticsRaw;

        public PackageCollection(ManikinType manikinType)
        {
            _isLittleAnneManikin = (manikinType == ManikinType.LittleAnne);
        }

        /// <summary>
        /// Reports Unknown until a device-info record has been parsed.
        /// </summary>
        public SensorState SensorState
        {
            get
            {
                if (!HasDeviceInfoDataset)
                {
                    return SensorState.Unknown;
                }
                return _deviceInfoDataset.SensorState;
            }
        }

        /// <summary>
        /// Reads the device-info dataset without a null check, so it may only be used once
        /// HasDeviceInfoDataset is true, as ExtractPackageMetaInfo does.
        /// </summary>
        private int _batteryLevel
        {
            get
            {
                return _deviceInfoDataset.BatteryLevel;
            }
        }

        public bool HasRawDeviceInfo => (_deviceInfoRaw != null);
        public bool HasRawScoringDataset => (_scoringRaw != null);
        public bool HasRawStatistics => (_statisticsRaw != null);
        /// <summary>
        /// True only once each of the three packet types has been received at least once.
        /// </summary>
        public bool HasAllRawData => (HasRawDeviceInfo && HasRawScoringDataset && HasRawStatistics);
        public bool HasDeviceInfoDataset => (_deviceInfoDataset != null);
        public bool HasScoringDataset => (_scoringDataset != null);
        public bool HasStatisticsDataset => (_statisticsDataset != null);
        public bool HasProcessedDatasets => (HasDeviceInfoDataset && HasScoringDataset && HasStatisticsDataset);

        /// <summary>
        /// Null until all three datasets exist. Each field comes from one packet: totals and
        /// averages from scoring; the depth, release, rate and per-set reductions and the
        /// adequate-ventilation count from statistics; and the hand-position, excess-volume,
        /// pre-vent and flow-fraction reductions from device info.
        /// </summary>
        public PerformanceData PerformanceData
        {
            get
            {
                if (!HasProcessedDatasets)
                {
                    return null;
                }

                return new PerformanceData
                {
                    AggregationLevel = AggregationLevel.Sample,
                    Compressions = _scoringDataset.TotalCompressions,
                    CompressionsWithAdequateDepth = _scoringDataset.TotalCompressionsWithAdequateDepth,
                    CompressionsWithLeaning = _scoringDataset.TotalCompressionsWithLeaning,
                    CompressionRate = _scoringDataset.AverageCompressionRate,
                    CompressionDepth = _scoringDataset.AverageCompressionDepth,
                    DepthScoreReduction = _statisticsDataset.DepthScoreReduction,
                    IncompleteReleaseScoreReduction = _statisticsDataset.IncompleteReleaseScoreReduction,
                    TooHighCompressionRateScoreReduction = _statisticsDataset.TooHighCompressionRateScoreReduction,
                    TooLowCompressionRateScoreReduction = _statisticsDataset.TooLowCompressionRateScoreReduction,

                    Ventilations = _scoringDataset.TotalVentilations,
                    VentilationsWithAdequateVolume = _statisticsDataset.NumberOfVentilationsWithAdequateVolume,
                    ExcessiveVentilationVolumeScoreReduction = _deviceInfoDataset.ExcessiveVentilationVolumeScoreReduction,
                    HandPositionScoreReduction = _deviceInfoDataset.HandPositionScoreReduction,

                    PercentNoFlowTime = _scoringDataset.PercentNoFlowTime,
                    PerSetCompressionsScoreReduction = _statisticsDataset.PerSetCompressionsScoreReduction,
                    PerSetVentilationScoreReduction = _statisticsDataset.PerSetVentScoreReduction,
                    PreVentsTooFewScoreReduction = _deviceInfoDataset.PreVentsTooFewScoreReduction,
                    PreVentsTooManyScoreReduction = _deviceInfoDataset.PreVentsTooManyScoreReduction,
                    FlowFractionScoreReduction = _deviceInfoDataset.CompressionFlowFractionScoreReduction,
                };
            }
        }

        /// <summary>
        /// Stores the record, reads its firmware version, then parses the dataset with that
        /// version; later scoring parses reuse _firmwareVersion.
        /// </summary>
        public void SetOrUpdateDeviceInfoData(byte[] scanRecord)
        {
            _deviceInfoRaw = scanRecord;
            _firmwareVersion = DeviceInfoDataSet.DeserializeFirmwareVersion(_deviceInfoRaw);
            _deviceInfoDataset = new DeviceInfoDataSet(_deviceInfoRaw, _firmwareVersion, _isLittleAnneManikin);
        }

        public void SetOrUpdateRawScoringData(byte[] scanRecord)
        {
            _scoringRaw = scanRecord;
            // Uses the firmware version from the last device-info record; if none has arrived yet,
            // fw is null and a Little Anne record is parsed without PercentNoFlowTime.
            _scoringDataset = new ScoringDataSet(_scoringRaw, _firmwareVersion, _isLittleAnneManikin);
        }

        public void SetOrUpdateRawStatisticsData(byte[] scanRecord)
        {
            _statisticsRaw = scanRecord;
            // Statistics parsing takes no firmware version or manikin type, so call order does not
            // matter for this packet.
            _statisticsDataset = new StatisticsDataSet(_statisticsRaw);
        }

        /// <summary>
        /// Returns null when no device info has been parsed; the timestamp comes from the
        /// device-info record alone.
        /// </summary>
        public PackageCollectionMetaInfo ExtractPackageMetaInfo()
        {
            if (HasDeviceInfoDataset)
            {
                return new PackageCollectionMetaInfo(_firmwareVersion, SensorState, _batteryLevel, _deviceInfoDataset.TimeStamp);
            }
            return null;
        }

        /// <summary>
        /// Fills a sample from whatever packets exist. With no device info and no
        /// lastKnownFirmwareVersion it returns a sample holding only AggregationLevel.
        /// lastKnownFirmwareVersion is used for the scoring parse when no firmware has been read.
        /// </summary>
        public PerformanceData EstimatePerformanceData(Version lastKnownFirmwareVersion = null)
        {
            // Starts from an empty sample so the method returns a non-null result even when
            // nothing has been received.
            var result = new PerformanceData {
                AggregationLevel = AggregationLevel.Sample,
            };

            // Reparses the stored device-info record and refreshes the firmware version from it.
            if (HasRawDeviceInfo)
            {
                _deviceInfoDataset = new DeviceInfoDataSet(_deviceInfoRaw, _firmwareVersion, _isLittleAnneManikin);
                _firmwareVersion = DeviceInfoDataSet.DeserializeFirmwareVersion(_deviceInfoRaw);
            }
            else if (lastKnownFirmwareVersion == null)
            {
                // With neither device info nor a fallback version, statistics and scoring are not
                // parsed, even if their raw records are held.
                return result;
            }

            if (HasRawStatistics)
            {
                _statisticsDataset = new StatisticsDataSet(_statisticsRaw);
            }

            if (HasRawScoringDataset)
            {
                // A firmware version read from device info takes precedence over
                // lastKnownFirmwareVersion.
                _scoringDataset = new ScoringDataSet(_scoringRaw, _firmwareVersion ?? lastKnownFirmwareVersion, _isLittleAnneManikin);
            }

            // Each block below copies fields only from a dataset that exists, so fields from a
            // missing packet keep their defaults.
            if (HasScoringDataset)
            {
                result.Compressions = _scoringDataset.TotalCompressions;
                result.CompressionsWithAdequateDepth = _scoringDataset.TotalCompressionsWithAdequateDepth;
                result.CompressionsWithLeaning = _scoringDataset.TotalCompressionsWithLeaning;
                result.CompressionRate = _scoringDataset.AverageCompressionRate;
                result.CompressionDepth = _scoringDataset.AverageCompressionDepth;
                result.Ventilations = _scoringDataset.TotalVentilations;
                result.PercentNoFlowTime = _scoringDataset.PercentNoFlowTime;
            }

            if (HasStatisticsDataset)
            {
                result.DepthScoreReduction = _statisticsDataset.DepthScoreReduction;
                result.IncompleteReleaseScoreReduction = _statisticsDataset.IncompleteReleaseScoreReduction;
                result.TooHighCompressionRateScoreReduction = _statisticsDataset.TooHighCompressionRateScoreReduction;
                result.TooLowCompressionRateScoreReduction = _statisticsDataset.TooLowCompressionRateScoreReduction;
                result.VentilationsWithAdequateVolume = _statisticsDataset.NumberOfVentilationsWithAdequateVolume;
                result.PerSetCompressionsScoreReduction = _statisticsDataset.PerSetCompressionsScoreReduction;
                result.PerSetVentilationScoreReduction = _statisticsDataset.PerSetVentScoreReduction;
            }

            if (HasDeviceInfoDataset)
            {
                result.HandPositionScoreReduction = _deviceInfoDataset.HandPositionScoreReduction;
                result.ExcessiveVentilationVolumeScoreReduction = _deviceInfoDataset.ExcessiveVentilationVolumeScoreReduction;
                result.PreVentsTooFewScoreReduction = _deviceInfoDataset.PreVentsTooFewScoreReduction;
                result.PreVentsTooManyScoreReduction = _deviceInfoDataset.PreVentsTooManyScoreReduction;
                result.FlowFractionScoreReduction = _deviceInfoDataset.CompressionFlowFractionScoreReduction;
            }

            return result;
        }

        public override string ToString()
        {
            // Parsed datasets are checked before raw data, so a fully processed collection reports
            // the stronger state.
            if (HasProcessedDatasets)
            {
                return "Complete and processed";
            }
            if (HasAllRawData)
            {
                return "Complete";
            }
            // A partial collection prints each dataset's ToString, and a missing dataset prints as
            // empty text.
            return $"[DeviceInfo={_deviceInfoDataset}, \n\tScoring={_scoringDataset}, \n\tStatistics={_statisticsDataset}]";
        }
    }
}
