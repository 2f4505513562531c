/*
 * Opens other apps or the maps app through Xamarin.Essentials and reports a bool instead of
 * throwing. Each pair of AppType values shares one URL scheme, and a goToNextPage query flag is
 * appended to it.
 */
using QCPR.Common;
using QCPRClassroom.Interfaces;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace QCPRClassroom.Utils
{
    public class ExternalOpener : IExternalOpener
    {
        public bool NavigateToApp(AppType appType, bool goToNextPage = false)
        {
            try
            {
                string uri = string.Empty;
                // An AppType not listed leaves the uri empty, so only the query string reaches new
                // Uri. That throws, and the method returns false.
                switch (appType)
                {
                    case AppType.QCPRApp:
                    case AppType.ClassroomHs:
                        uri = "QCPRHeartSaver://";
                        break;
                    case AppType.CADERM:
                    case AppType.ClassroomDareInstructor:
                        uri = "DAREInstructor://";
                        break;
                    case AppType.CaderMInteractive:
                    case AppType.ClassroomBls:
                        uri = "CADERMInteractive://";
                        break;
                }

                uri += $"?goToNextPage={goToNextPage}&";

                // OpenAsync is not awaited, so true only means the launch was requested. A later
                // failure of the launch is not caught here.
                Launcher.OpenAsync(new Uri(uri));

                return true;
            }
            catch (Exception)
            { 
                return false;
            }
        }

        public bool NavigateToMap(double latitude, double longitude)
        {
            try
            {
                // Also not awaited: true means the request was issued, not that the map opened.
                Map.OpenAsync(new Location(latitude, longitude));

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
