using QCPR.AdvertisedData.Scoring.MissingDependencies;

namespace QCPR.AdvertisedData.Scoring.DataCollection
{
    /// <summary>
    /// Container for the advertised data from the Statistics Data Set <see cref="DataSetType.DataSetStatistics" />
    /// </summary>
    internal class StatisticsDataSet : DataSetBase
    {
        /// <summary>
        /// Field offsets are fixed positions in the scan record; the record is read from byte 9 to
        /// byte 19, so it must hold at least 20 bytes.
        /// </summary>
        public StatisticsDataSet(byte[] scanRecord)
            : base(scanRecord)
        {
            // Each u8 score goes through CheckBoundsUInt8 with 0 and 0xFF as its limits, so the
            // property can come out null when the sensor gives no value.
            CompressionScore = CheckBoundsUInt8(ByteParserHelper.GetU8(scanRecord, 9), 0, 0xFF);
            IncompleteReleaseScoreReduction = CheckBoundsUInt8(ByteParserHelper.GetU8(scanRecord, 10), 0, 0xFF);
            DepthScoreReduction = CheckBoundsUInt8(ByteParserHelper.GetU8(scanRecord, 11), 0, 0xFF);
            TooLowCompressionRateScoreReduction = CheckBoundsUInt8(ByteParserHelper.GetU8(scanRecord, 12), 0, 0xFF);
            TooHighCompressionRateScoreReduction = CheckBoundsUInt8(ByteParserHelper.GetU8(scanRecord, 13), 0, 0xFF);
            PerSetCompressionsScoreReduction = CheckBoundsUInt8(ByteParserHelper.GetU8(scanRecord, 14), 0, 0xFF);
            VentilationScore = CheckBoundsUInt8(ByteParserHelper.GetU8(scanRecord, 15), 0, 0xFF);
            // The ventilation count is a 16-bit field over bytes 17 and 18 and is stored without a
            // bounds check, so it is never null.
            NumberOfVentilationsWithAdequateVolume = ByteParserHelper.GetU16(scanRecord, 17);
            // Byte 16 is skipped, because the u16 at 17 takes the two bytes before this one.
            PerSetVentScoreReduction = CheckBoundsUInt8(ByteParserHelper.GetU8(scanRecord, 19), 0, 0xFF);
        }

        /// <summary>
        ///     Gets the type of the data set covered by this package.
        /// </summary>
        public override DataSetType DataSetType
        {
            get { return DataSetType.DataSetStatistics; }
        }

        /// <summary>
        ///     Gets the score with which the learner is able to give CCs.
        ///     A value of 1 to 100 u8
        ///     If no info can be given 0 xFF
        /// </summary>
        public int? CompressionScore { get; }

        /// <summary>
        ///     Gets the part of the score that is related to hand release sequence completion of the learner.
        ///     A value of 1 to 100 u8
        ///     If no info can be given 0 xFF
        /// </summary>
        public int? IncompleteReleaseScoreReduction { get; }

        /// <summary>
        ///     Gets the part of the score that is related to depth of the learner.
        ///     A value of 1 to 100 u8
        ///     If no info can be given 0 xFF
        /// </summary>
        public int? DepthScoreReduction { get; }

        /// <summary>
        ///     Gets the part of the score that is related to compression rate of the learner.
        ///     A value of 1 to 100 u8
        ///     If no info can be given 0 xFF
        /// </summary>
        public int? TooLowCompressionRateScoreReduction { get; }


        /// <summary>
        ///     Gets the part of the score that is related to compression rate of the learner.
        ///     A value of 1 to 100 u8
        ///     If no info can be given 0 xFF
        /// </summary>
        public int? TooHighCompressionRateScoreReduction { get; }

        /// <summary>
        ///     Gets the part of the score that is related to ventilation of the learner.
        ///     A value of 1 to 100 u8
        ///     If no info can be given 0 xFF
        /// </summary>
        public int? VentilationScore { get; }

        /// <summary>
        ///     Gets the number of ventilation with adequate volume to the nearest integer.
        ///     A value of 1 to 100 u16
        /// </summary>
        public int NumberOfVentilationsWithAdequateVolume { get; }

        /// <summary>
        ///     Gets the part of the score that is related compressions done in their sets
        ///     A value of 1 to 100 u8
        ///     If no info can be given 0 xFF
        /// </summary>
        public int? PerSetCompressionsScoreReduction { get; }

        /// <summary>
        ///     Gets the part of the score that is related ventilations done in their sets
        ///     A value of 1 to 100 u8
        ///     If no info can be given 0 xFF
        /// </summary>
        public int? PerSetVentScoreReduction { get; }

        /// <summary>
        /// Write all values into a debug string.
        /// </summary>
        /// <returns>Debug information with all values in column format</returns>
        public override string ToString()
        {
            // Values are joined with single spaces in column order after the base columns; a null
            // score prints as an empty column, so a line always has the same number of separators.
            return string.Format("{0} {1} {2} {3} {4} ",
                base.ToString(),
                CompressionScore,
                IncompleteReleaseScoreReduction,
                DepthScoreReduction,
                TooLowCompressionRateScoreReduction) +
                string.Format("{0} {1} {2} {3} {4}",
                TooHighCompressionRateScoreReduction,
                VentilationScore,
                NumberOfVentilationsWithAdequateVolume,
                PerSetCompressionsScoreReduction,
                PerSetVentScoreReduction);
        }
    }
}
