/*
 * Learner side of a SignalR hub classroom: connects, joins by classroom code, sends nickname,
 * device type, hints and session results, and queries classroom status. Instructor actions reach
 * the learner through the events, and connection progress through ConnectionStateUpdated with
 * LearnerConnectionStatusArgs.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR.Client;
using QCPR.AdvertisedData.Scoring.Context;
using QCPRClassroom.Args;
using QCPRClassroom.Models;
using QCPRClassroom.Models.LearnerMessages;
using QCPRClassroom.Models.SignalrData;
using QCPRClassroom.VirtualClassroom;

namespace QCPRClassroom.Interfaces
{
    public interface ILearnerService
    {
        string ClassroomId { get; set; }
        string LearnerName { get; set; }
        string LearnerId { get; }
        SessionType ClassSessionType { get; set; }
        SessionStatus ClassSessionStatus { get; set; }
        bool IsAppInBackground { get; set; }

        event EventHandler ClassEndedByInstructor;
        event EventHandler SessionStartedByInstructor;
        event EventHandler SessionStoppedByInstructor;
        event EventHandler SessionTypeChanged;
        event EventHandler<LearnerConnectionStatusArgs> ConnectionStateUpdated;

        Task ConnectToServerAsync();
        Task Disconnect();
        Task<bool> CheckClassroomCode(string classroomCode);
        Task SendLearnerNickname(LearnerNickNameData data);
        Task LeaveClass();
        Task SetHintOfImprovement(LearnerHintOfImprovementData data);
        Task SetDeviceType(LearnerDeviceTypeData data);
        Task SendSessionResult(LearnerResultData data);
        /// <summary>
        /// Defaults are three retries and a timeout of 2 seconds.
        /// </summary>
        Task<bool> SendSessionResultWithRetry(LearnerResultData data, int numberOfRetries = 3, int timeoutInSeconds = 2);
        Task<VirtualClassroomStatus> GetClassroomStatus(LearnerClassroomStatusData data);
        /// <summary>
        /// The SignalR client's HubConnectionState, kept apart from the LearnerConnectionStatus
        /// values sent in events.
        /// </summary>
        HubConnectionState ConnectionState { get; }
        Task Connect(bool reconnect = false);
    }
}
