/*
 * Bundle identifiers of other apps, kept as compile-time string constants.
 */
namespace QCPRClassroom.Constants
{
    public class AppBundleIdentifiers
    {
        public const string Testflight = "com.apple.TestFlight";
        public const string Heartsaver = "com.zalrevel.heartsaver";
    }
}
