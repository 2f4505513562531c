/*
 * Reads the launch URI from the course-delivery platform and writes what it finds into the static
 * Settings: the end-session flag, session type, navigate-to-race flag and app type, plus a flag
 * that the launch came from that platform. All parsing runs in the constructor. The public getters
 * can also be called on their own with an already-split parameter array.
 */
using System;
using System.Linq;
using QCPR.AdvertisedData.Scoring.Context;
using QCPR.Common;
using QCPRClassroom.Settings;

namespace QCPRClassroom.Helpers
{
    public class QueryStringManager
    {
        public QueryStringManager(Uri uri)
        {
            // Uri.Query keeps its leading '?', so the first entry looks like "?sessiontype=full".
            // The getters find keys by substring, so the prefix does not stop a match.
            var queryParameters = uri.Query.Split('&');

            Settings.Settings.EndSessionFromCourseDelivery = GetEndSession(queryParameters);
            Settings.Settings.OriginatesFromCourseDeliverySessionType = GetSessionType(queryParameters);
            // This is set unconditionally, so any URI passed here marks the app as launched from
            // the platform.
            Settings.Settings.OriginatesFromCourseDeliveryPlatform = true;
            Settings.Settings.OriginatesFromCourseDeliveryPlatformNavigateToRace =
                SetIfAppShouldNavigateToRace(queryParameters);
            Settings.Settings.OriginatesFromCourseDeliveryPlatformAppType = GetAppType(uri.AbsoluteUri);
        }

        private AppType GetAppType(string url)
        {
            // Searches the whole lowercased URI, not just the query. "heartsaver" wins when both
            // words appear, and neither gives Bls.
            if (url.ToLower().Contains("heartsaver"))
            {
                return AppType.ClassroomHs;
            }

            if (url.ToLower().Contains("dareinstructor"))
            {
                return AppType.ClassroomDareInstructor;
            }

            return AppType.ClassroomBls;
        }

        public SessionType GetSessionType(string[] queryParameters)
        {
            // Any parameter whose text contains the key anywhere matches, ignoring case, and only
            // the first match is used.
            var sessionType = queryParameters.Where(a => a.IndexOf("sessiontype", StringComparison.OrdinalIgnoreCase) >= 0);

            var returnSessionType = SessionType.CompressionsOnly;

            if (sessionType != null && sessionType.Any())
            {
                // "sessiontype=full" splits to ["sessiontype", "full"]. Without '=', the default
                // stays.
                var splitSessionType = sessionType.First().Split('=');

                if (splitSessionType.Count() > 1)
                {

                    // Value compared case-sensitively with the lower-case member name (nameof: a type
                    // with several names prints any of them), "full" or "ventilationsonly"; anything
                    // else stays CompressionsOnly.
                    if (splitSessionType[1].Equals(nameof(SessionType.Full).ToLower()))
                        returnSessionType = SessionType.Full;
                    else if (splitSessionType[1].Equals(nameof(SessionType.VentilationsOnly).ToLower()))
                        returnSessionType = SessionType.VentilationsOnly;
                }
            }

            return returnSessionType;
        }
        
        public bool GetEndSession(string[] queryParameters)
        {
            var endSession = queryParameters.Where(a => a.IndexOf("endsession", StringComparison.OrdinalIgnoreCase) >= 0);

            var returnEndSession = false;

            if (endSession != null && endSession.Any())
            {
                var endSessionAsSplit = endSession.First().Split('=');

                if (endSessionAsSplit.Count() > 1)
                {
                    // Boolean.Parse accepts "true" or "false" in any case and throws
                    // FormatException on other values, which propagates out of the constructor.
                    returnEndSession = Boolean.Parse(endSessionAsSplit[1]);
                }
            }

            return returnEndSession;
        }

        
        private bool SetIfAppShouldNavigateToRace(string[] queryParameters)
        {
            // Uses the same substring lookup and parsing as GetEndSession, with "navigatetorace"
            // as the key. A missing or valueless parameter gives false.
            var navigateRace = queryParameters.Where(a => a.IndexOf("navigatetorace", StringComparison.OrdinalIgnoreCase) >= 0);

            var returnNavigateRace = false;

            if (navigateRace != null && navigateRace.Any())
            {
                var endSessionAsSplit = navigateRace.First().Split('=');

                if (endSessionAsSplit.Count() > 1)
                {
                    returnNavigateRace = Boolean.Parse(endSessionAsSplit[1]);
                }
            }

            return returnNavigateRace;
        }
    }
}
