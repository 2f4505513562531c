/*
 * Records events, page views and exceptions; events and page views take optional string properties
 * that default to null.
 */
using System;
using System.Collections.Generic;

namespace QCPRClassroom.Interfaces
{
    public interface IAnalyticsService
    {
        void TrackEvent(string eventName, Dictionary<string, string> events = null);
        void TrackPageView(string eventName, Dictionary<string, string> events = null);
        void TrackManagedException(Exception exception, bool handled);
    }
}
