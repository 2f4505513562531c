/*
 * Keys for values passed between pages in navigation parameters. A key is matched by its string
 * value, not the property name, so sender and receiver must read the same property; e.g.
 * ClassSummaryPageInitialParameters yields "ClassCummaryPageInitialParameters".
 */
namespace QCPRClassroom.Constants
{
    public static class NavigationParametersConstants
    {
        /// <summary>
        /// Four keys share the SessionResult prefix but are distinct strings, so each addresses its
        /// own entry.
        /// </summary>
        public static string EndSessionInitialParameters => "SessionResult";
        public static string EndSessionInitialParameters_EndResult => "SessionResult_EndResult";
        public static string EndSessionInitialParameters_IntermediateSummary => "SessionResult_IntermediateSummary";
        public static string TestResultSummaryParameters => "TestResult";
        public static string EndSessionFinalParameters => "EndSessionParameters";
        public static string FromTestResultParameters => "FromTestResultSummaryPage";
        public static string ClassSummaryPageInitialParameters => "ClassCummaryPageInitialParameters";
        public static string ClassSummaryIndividualScoreInitialParameters => "ClassSummaryIndividualScoreInitialParameters";
        public static string EndClassInitialParameters => "EndClassInitialParameters";
        public static string NavigatedFromResultShouldStartSession => "NavigatedFromResultShouldStartSession";
        public static string ManikinSelectedPageParameters => "ManikinSelectedPageParameters";
        public static string ShowDigitalOnboardingHints => "ShowDigitalOnboardingHints";
        public static string EndSessionSessionResult => "SessionResult_SessionResult";
    }
}
