// Stand-in for QCPRTranslation.AppResources.Localization: the shared strings the app reads (English only here).
namespace QCPRTranslation.AppResources
{
    /// <summary>
    /// Shared user-interface strings.
    /// </summary>
    public static class Localization
    {
        /// <summary>"Yes".</summary>
        public static string Yes => "Yes";

        /// <summary>"No".</summary>
        public static string No => "No";

        /// <summary>"OK".</summary>
        public static string Ok => "OK";

        /// <summary>"Continue".</summary>
        public static string Continue => "Continue";

        /// <summary>Title when a manikin has the newest firmware.</summary>
        public static string AlreadyUpdated => "Already updated";

        /// <summary>Message when a manikin has the newest firmware.</summary>
        public static string ManikinHasLatestFirmware => "This manikin already has the latest firmware.";

        /// <summary>Title while a firmware update runs.</summary>
        public static string UpdateInProgress => "Update in progress";

        /// <summary>Start of the message that names the firmware version being installed.</summary>
        public static string UpdatingToFirmware => "Updating the manikin to firmware ";

        /// <summary>Title when a firmware update failed.</summary>
        public static string UpgradeFailed => "Update failed";
    }
}
