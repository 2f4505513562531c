/*
 * Event data pairing one classroom feedback cell with its session type and two flags for whether a
 * session is running and whether debug mode is on.
 */
using QCPRClassroom.ViewModels.MainPage;
using System;
using System.Reactive.Subjects;

namespace QCPRClassroom.ViewModels.LearnerSection
{
    public class LearnerCellEventArgs : EventArgs
    {
        public ClassroomFeedbackCell classroomFeedbackCell { get; set; }
        public QCPR.AdvertisedData.Scoring.Context.SessionType sessionType { get; set; }
        public bool IsSessionRunning { get; set; }
        public bool IsDebugMode { get; set; }
    }


    
}
