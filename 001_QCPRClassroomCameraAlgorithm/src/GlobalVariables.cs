/*
 * Process-wide static values shared across the pipeline; frequency and filtering code write them
 * and other code can read the latest state.
 */
namespace QCPRClassroom.CameraAlgorithm
{
    public static class GlobalVariables
    {
        public static double GlobalFPS { get; set; }
        public static bool GlobalScepticalFrequency { get; set; }
        public static int CompressionRate { get; set; }
        public static bool GlobalIsTrustingLowFrequency { get; set; }
    }
}
