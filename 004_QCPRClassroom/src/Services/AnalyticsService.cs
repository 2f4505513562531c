/*
 * Sends analytics events and handled errors to App Center. Page views get the selected
 * organisation, site and region from Settings and go out as a single "PageView" event.
 */
using System.Collections.Generic;
using QCPRClassroom.Interfaces;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;

namespace QCPRClassroom.Services
{
    public class AnalyticsService: IAnalyticsService
    {
        readonly IAnalyticsService _analyticsService;

        public AnalyticsService() { }

        public virtual void TrackEvent(string eventName, Dictionary<string, string> events = null)
        {
            Analytics.TrackEvent(eventName, events);
        }

        public virtual void TrackPageView(string eventName, Dictionary<string, string> events = null)
        {
            // A null or empty page name is dropped and nothing is sent.
            if (string.IsNullOrEmpty(eventName))
            {
                return;
            }

            if (events == null)
            {
                events = new Dictionary<string, string>();
            }

            // The caller's dictionary is changed in place, and Dictionary.Add throws
            // ArgumentException if it already holds any of these four keys. Reading Settings here
            // runs its static initialization on first use.
            events.Add("PageName", eventName);
            events.Add("Organisation", Settings.Settings.SelectedOrganization.ToString());
            events.Add("Site", Settings.Settings.SelectedSite.ToString());
            events.Add("Region", Settings.Settings.Region);
            Analytics.TrackEvent("PageView", events);
        }

        public virtual void TrackManagedException(System.Exception exception, bool handled)
        {
            Crashes.TrackError(exception);
        }
    }
}
