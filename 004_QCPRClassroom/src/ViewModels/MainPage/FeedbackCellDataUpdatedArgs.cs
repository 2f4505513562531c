/*
 * Bundles a list of feedback cells with the session type they belong to, so both can be passed as
 * one object. The constructor sets both values, and both stay writable.
 */
using System.Collections.Generic;
using QCPR.AdvertisedData.Scoring.Feedback;
using QCPR.AdvertisedData.Scoring.Context;

namespace QCPRClassroom.ViewModels.MainPage
{
    public class FeedbackCellDataUpdatedArgs
    {
        public FeedbackCellDataUpdatedArgs(IList<IFeedbackCellData> feedbackCellData, SessionType sessionType)
        {
            FeedbackCellData = feedbackCellData;
            SessionType = sessionType;
        }

        public IList<IFeedbackCellData> FeedbackCellData { get; set; }

        public SessionType SessionType { get; set; }
    }
}
