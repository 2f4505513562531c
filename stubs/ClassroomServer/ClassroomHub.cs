// Stand-in for the virtual-classroom web service: the SignalR hub at /clients that learners' phones talk to.
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.Logging;

namespace ClassroomServer
{
    /// <summary>
    /// The code a learner types (the app's LearnerClassroomCodeData and LearnerClassroomStatusData).
    /// </summary>
    public sealed class ClassroomCodeMessage
    {
        public string ClassroomId { get; set; }
    }

    /// <summary>
    /// The app's LearnerLeaveClassData.
    /// </summary>
    public class LearnerMessage
    {
        public string LearnerId { get; set; }
        public string ClassroomId { get; set; }
    }

    /// <summary>
    /// The app's LearnerNickNameData.
    /// </summary>
    public sealed class NickNameMessage : LearnerMessage
    {
        public string NickName { get; set; }
    }

    /// <summary>
    /// The app's LearnerDeviceTypeData; the enum travels as its number.
    /// </summary>
    public sealed class DeviceTypeMessage : LearnerMessage
    {
        public int TypeOfDevice { get; set; }
    }

    /// <summary>
    /// The app's LearnerHintOfImprovementData; any number is taken, since the app sends values its
    /// enums do not all define.
    /// </summary>
    public sealed class HintMessage : LearnerMessage
    {
        public int Hint { get; set; }
    }

    /// <summary>
    /// The app's LearnerResultData.
    /// </summary>
    public sealed class ResultMessage : LearnerMessage
    {
        public int Score { get; set; }
        public bool IsIntermediateResult { get; set; }
        public int MajorFlaw { get; set; }
        public int NumberOfCompressions { get; set; }
        public LearnerLocation Location { get; set; }
    }

    /// <summary>
    /// What GetClassroomStatus returns (the app's VirtualClassroomStatus).
    /// </summary>
    public sealed class ClassroomStatusMessage
    {
        public int ClassroomStatus { get; set; }
        public int SessionType { get; set; }
        public DateTime? SessionStarted { get; set; }
    }

    /// <summary>
    /// Learner side of a class. Learners of a class share a SignalR group named by the class code,
    /// which instructor commands broadcast to.
    /// </summary>
    public sealed class ClassroomHub : Hub
    {
        readonly Classrooms _classrooms;
        readonly ILogger<ClassroomHub> _log;

        public ClassroomHub(Classrooms classrooms, ILogger<ClassroomHub> log)
        {
            _classrooms = classrooms;
            _log = log;
        }

        /// <summary>
        /// Every new connection, a reconnect too, is told Connected; the app then rejoins its class.
        /// </summary>
        public override Task OnConnectedAsync()
        {
            return Clients.Caller.SendAsync("Connected");
        }

        public override Task OnDisconnectedAsync(Exception exception)
        {
            _classrooms.ConnectionLost(Context.ConnectionId);
            return Task.CompletedTask;
        }

        public bool IsClassroomIdValid(ClassroomCodeMessage data)
        {
            var valid = _classrooms.IsOpen(data?.ClassroomId);
            _log.LogInformation("Code {Code} checked: {Valid}", data?.ClassroomId, valid ? "valid" : "not valid");
            return valid;
        }

        public async Task JoinClassroom(NickNameMessage data)
        {
            if (!_classrooms.Join(data.ClassroomId, data.LearnerId, data.NickName, Context.ConnectionId))
            {
                throw new HubException($"No open class with code {data.ClassroomId}");
            }

            _log.LogInformation("{NickName} ({LearnerId}) joined class {Code}", data.NickName, data.LearnerId, data.ClassroomId);
            await Groups.AddToGroupAsync(Context.ConnectionId, data.ClassroomId);
            await SendStatusToCaller(data.ClassroomId);
        }

        /// <summary>
        /// A new connection of a learner already in the class; a class that ended meanwhile is told
        /// at once.
        /// </summary>
        public async Task RejoinGroup(string classroomId)
        {
            if (!_classrooms.IsOpen(classroomId))
            {
                _log.LogInformation("Rejoin of class {Code} refused: the class is not open", classroomId);
                await Clients.Caller.SendAsync("ClassEnded");
                return;
            }

            _log.LogInformation("Connection {Connection} rejoined class {Code}", Context.ConnectionId, classroomId);
            await Groups.AddToGroupAsync(Context.ConnectionId, classroomId);
            await SendStatusToCaller(classroomId);
        }

        public async Task SetDeviceType(DeviceTypeMessage data)
        {
            Require(_classrooms.SetDeviceType(data.ClassroomId, data.LearnerId, Context.ConnectionId, data.TypeOfDevice), data);
            _log.LogInformation("Learner {LearnerId} in class {Code} uses device type {DeviceType}", data.LearnerId, data.ClassroomId, data.TypeOfDevice);
            await SendStatusToCaller(data.ClassroomId);
        }

        public void SetHintOfImprovement(HintMessage data)
        {
            Require(_classrooms.AddHint(data.ClassroomId, data.LearnerId, Context.ConnectionId, data.Hint), data);
            _log.LogInformation("Learner {LearnerId} in class {Code}: hint {Hint}", data.LearnerId, data.ClassroomId, data.Hint);
        }

        public void SetLastSessionResult(ResultMessage data)
        {
            var result = new LearnerResult
            {
                Score = data.Score,
                IsIntermediateResult = data.IsIntermediateResult,
                MajorFlaw = data.MajorFlaw,
                NumberOfCompressions = data.NumberOfCompressions,
                Location = data.Location,
                Received = DateTime.UtcNow
            };
            Require(_classrooms.AddResult(data.ClassroomId, data.LearnerId, Context.ConnectionId, result), data);
            _log.LogInformation("Learner {LearnerId} in class {Code}: {Kind} result score {Score}, major flaw {MajorFlaw}, {Compressions} compressions",
                data.LearnerId, data.ClassroomId, data.IsIntermediateResult ? "intermediate" : "final", data.Score, data.MajorFlaw, data.NumberOfCompressions);
        }

        public async Task LeaveClassroom(LearnerMessage data)
        {
            _classrooms.Leave(data.ClassroomId, data.LearnerId);
            _log.LogInformation("Learner {LearnerId} left class {Code}", data.LearnerId, data.ClassroomId);
            if (data.ClassroomId != null)
            {
                await Groups.RemoveFromGroupAsync(Context.ConnectionId, data.ClassroomId);
            }
        }

        public ClassroomStatusMessage GetClassroomStatus(ClassroomCodeMessage data)
        {
            var status = _classrooms.Status(data?.ClassroomId) ?? throw new HubException($"No class with code {data?.ClassroomId}");
            return new ClassroomStatusMessage
            {
                ClassroomStatus = status.Status,
                SessionType = status.SessionType,
                SessionStarted = status.SessionStarted
            };
        }

        /// <summary>
        /// Tells one connection where the class stands, so a learner who joins or comes back late
        /// learns whether a session is running.
        /// </summary>
        Task SendStatusToCaller(string classroomId)
        {
            var broadcast = _classrooms.Broadcast(classroomId);
            return broadcast == null
                ? Task.CompletedTask
                : Clients.Caller.SendAsync("ClassStatusBroadcast", broadcast.Value.Status, broadcast.Value.SessionType, broadcast.Value.Tick);
        }

        static void Require(bool found, LearnerMessage data)
        {
            if (!found)
            {
                throw new HubException($"Learner {data.LearnerId} has not joined an open class with code {data.ClassroomId}");
            }
        }
    }
}
