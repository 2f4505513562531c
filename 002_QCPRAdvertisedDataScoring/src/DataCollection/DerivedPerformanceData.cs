/*
 * Turns the raw counts in a PerformanceData into derived counts and whole-number percentages for
 * compression release, compression depth and ventilation volume. Each group is computed only when
 * its total is above zero; otherwise its properties keep the default 0.
 */
namespace QCPR.AdvertisedData.Scoring.DataCollection
{
    public class DerivedPerformanceData
    {
        public DerivedPerformanceData(PerformanceData performance)
        {
            if (performance.Compressions > 0)
            {
                CompressionsWithCompleteRelease =
                        performance.Compressions - performance.CompressionsWithLeaning;

                // Integer division truncates: 7 adequate compressions out of 9 gives 700 / 9 = 77,
                // not 78.
                PercentAdequateDepth =
                    100 * performance.CompressionsWithAdequateDepth / performance.Compressions;

                PercentCompleteReleased =
                    100 * (performance.Compressions - performance.CompressionsWithLeaning) / performance.Compressions;
            }

            if (performance.Ventilations > 0)
            {
                // Every ventilation not counted as adequate is treated as too much volume.
                VentilationsTooMuchVolume = performance.Ventilations - performance.VentilationsWithAdequateVolume;
                PercentAdequateVolume = 100 * performance.VentilationsWithAdequateVolume / performance.Ventilations;
                PercentTooMuchVolume = 100 * (performance.Ventilations - performance.VentilationsWithAdequateVolume) / performance.Ventilations;
            }
        }

        public int CompressionsWithCompleteRelease { get; }

        public int VentilationsTooMuchVolume { get; }

        public int PercentCompleteReleased { get; }

        public int PercentAdequateDepth { get; }

        public int PercentAdequateVolume { get; }

        public int PercentTooMuchVolume { get; }
    }
}
