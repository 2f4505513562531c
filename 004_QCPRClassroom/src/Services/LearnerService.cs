/*
 * Keeps a learner device connected to a SignalR hub on the virtual classroom host and turns hub
 * messages into events for the app. ConnectToServerAsync builds the connection, hooks its
 * lifecycle callbacks and message handlers, then calls Connect. Connect starts a five-second timer
 * that retries StartAsync until the state is Connected or the attempt count passes the limit.
 * Status broadcasts from the hub drive a small Unknown/Started/Stopped state machine that raises
 * the session start, stop and type-change events. The other public methods call hub functions on
 * the same connection, so ConnectToServerAsync must run before any of them.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Timers;
using Zalrevel.PCL.Common.Helpers;
using Microsoft.AspNetCore.SignalR.Client;
using QCPR.AdvertisedData.Scoring.Context;
using QCPRClassroom.Args;
using QCPRClassroom.Enums;
using QCPRClassroom.Interfaces;
using QCPRClassroom.Models.LearnerMessages;
using QCPRClassroom.Models.SignalrData;
using QCPRClassroom.Settings;
using QCPRClassroom.VirtualClassroom;
using Xamarin.Essentials;

namespace QCPRClassroom.Services
{
    public class LearnerService : ILearnerService
    {
        /// <summary>
        /// Hub path appended to the configured host URL. The other strings are hub method names,
        /// either listened for with On or called with InvokeAsync, and they must match the server's
        /// names exactly.
        /// </summary>
        const string SignalRHubPath = "/clients";
        const string ClassEnded = "ClassEnded";
        const string Connected = "Connected";
        const string ClassSessionStateChanged = "ClassSessionStateChanged";
        const string ClassSessionTypeChanged = "ClassSessionTypeChanged";
        const string ClassStatusBroadcast = "ClassStatusBroadcast";
        const string IsClassroomIdValid = "IsClassroomIdValid";
        const string JoinClassroom = "JoinClassroom";
        const string LeaveClassroom = "LeaveClassroom";
        const string SetHint = "SetHintOfImprovement";
        const string SetLastSessionResult = "SetLastSessionResult";
        const string SetDeviceTypeFunction = "SetDeviceType";
        const string GetClassroomStatusFunction = "GetClassroomStatus";
        const string RejoinGroup = "RejoinGroup";
        /// <summary>
        /// The timer keeps retrying while _reconnectionAttempt is at most 5. Ticks one to six raise
        /// it to 1..6 and may call StartAsync. The seventh tick, about 35 seconds after Connect,
        /// sees 6 &gt; 5 and reports Disconnected.
        /// </summary>
        const int MAXATTEMPCOUNT = 5;

        HubConnection _signalRConnection;
        /// <summary>
        /// Tick of the newest status broadcast applied so far. Broadcasts with an older or equal
        /// tick are dropped, so an out-of-order broadcast cannot roll the session state back. It
        /// starts at 0 and is not reset in this class.
        /// </summary>
        long _broadcastTimeStampTick;
        /// <summary>
        /// Five-second poll that drives retries in ConnectionTimerElapsedAsync. Its Elapsed handler
        /// is always detached before being attached, so it is subscribed at most once.
        /// </summary>
        readonly Timer _connectionTimer;
        /// <summary>
        /// Counts timer retries since the last Connect, which resets it to zero. It is compared
        /// against MAXATTEMPCOUNT.
        /// </summary>
        int _reconnectionAttempt;
        System.Threading.CancellationTokenSource _cancellationTokenProvider;

        public event EventHandler ClassEndedByInstructor;
        public event EventHandler SessionStartedByInstructor;
        public event EventHandler SessionStoppedByInstructor;
        public event EventHandler SessionTypeChanged;
        public event EventHandler<LearnerConnectionStatusArgs> ConnectionStateUpdated;

        public string ClassroomId { get; set; }

        public SessionType ClassSessionType { get; set; }

        public string LearnerName { get; set; }

        /// <summary>
        /// Per-install id. The first read creates a new GUID and stores it in the application
        /// property store, so later reads return the same value, and so do later launches once the
        /// save has completed.
        /// </summary>
        public string LearnerId
        {
            get
            {
                var properties = Xamarin.Forms.Application.Current.Properties;
                if (!properties.ContainsKey("LearnerId"))
                {
                    properties.Add("LearnerId", Guid.NewGuid().ToString());
                    // The save is not awaited, but the value is already in the in-memory
                    // dictionary, so the return below sees it either way.
                    Xamarin.Forms.Application.Current.SavePropertiesAsync();
                }

                return properties["LearnerId"] as string;
            }
        }

        public bool IsBusy { get; set; }

        public bool IsConnected { get; set; }

        public bool IsAppInBackground { get; set; }

        /// <summary>
        /// Reads the live connection, so it throws NullReferenceException until
        /// ConnectToServerAsync has created one.
        /// </summary>
        public HubConnectionState ConnectionState => _signalRConnection.State;

        /// <summary>
        /// Starts as Unknown so the first broadcast after a join or reconnect raises a start or
        /// stop event, whatever the UI last showed.
        /// </summary>
        public SessionStatus ClassSessionStatus { get; set; } = SessionStatus.Unknown;

        public LearnerService()
        {
            // Created but not started. Connect attaches the Elapsed handler and starts it.
            _connectionTimer = new Timer { Interval = TimeSpan.FromSeconds(5).TotalMilliseconds };
        }

        string VirtualClassroomHostName => Settings.Settings.VirtualClassroomEnvironmentsUrl;

        /// <summary>
        /// Builds a fresh hub connection on each call. Connect catches its own errors, so
        /// IsConnected becomes true once Connect returns even if StartAsync failed; the real state
        /// is in ConnectionState. Any other exception is logged and swallowed, and IsBusy then
        /// keeps the value true.
        /// </summary>
        public async Task ConnectToServerAsync()
        {
            try
            {
                IsBusy = true;
                _signalRConnection = new HubConnectionBuilder()
                    .WithUrl(VirtualClassroomHostName + SignalRHubPath)
                    .WithAutomaticReconnect()
                    .Build();

                // Detaching before attaching keeps each handler subscribed once; on a just-built
                // connection the detach has nothing to remove.
                _signalRConnection.Reconnecting -= signalRConnection_Reconnecting;
                _signalRConnection.Reconnecting += signalRConnection_Reconnecting;
                _signalRConnection.Reconnected -= signalRConnection_Reconnected;
                _signalRConnection.Reconnected += signalRConnection_Reconnected;
                _signalRConnection.Closed -= signalRConnection_Closed;
                _signalRConnection.Closed += signalRConnection_Closed;

                // Handlers are registered before StartAsync, so they are in place before the first
                // message can arrive.
                InputMessageRegistration();
                _signalRConnection.KeepAliveInterval = TimeSpan.FromSeconds(5);

                await Connect(false);
                IsConnected = true;
                IsBusy = false;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex, "LEARNER_01", null);
            }
        }

        static Dictionary<string, string> GetDeviceProperties()
        {
            return new Dictionary<string, string>
            {
                { "AppVersion", AppInfo.VersionString },
                { "Device_DeviceType", DeviceInfo.DeviceType.ToString() },
                { "Device_OsVersion", DeviceInfo.VersionString },
                { "Device_Platform", DeviceInfo.Platform.ToString() },
                { "Device_Manufacturer", DeviceInfo.Manufacturer },
                { "Device_DeviceName", DeviceInfo.Name }
            };
        }

        /// <summary>
        /// Runs after an automatic reconnect succeeds. It stops the retry timer if it is running.
        /// It also resets ClassSessionStatus to Unknown, so the next broadcast announces again
        /// whether a session is running.
        /// </summary>
        Task signalRConnection_Reconnected(string arg)
        {
            if (_connectionTimer.Enabled)
            {
                _connectionTimer.Elapsed -= ConnectionTimerElapsedAsync;
                _connectionTimer.Stop();
                _cancellationTokenProvider = null;
            }

            ClassSessionStatus = SessionStatus.Unknown;
            Log.Info("signalRConnection_Reconnected", GetDeviceProperties(), "signalRConnection_Reconnected");
            UpdateConnectionStatus(LearnerConnectionStatus.Reconnected);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Runs when the connection drops and automatic reconnect begins. The reported attempt is
        /// _reconnectionAttempt + 1, which is 1 right after a Connect.
        /// </summary>
        Task signalRConnection_Reconnecting(Exception arg)
        {
            Log.Info("signalRConnection_Reconnecting", GetDeviceProperties(), "signalRConnection_Reconnecting");
            UpdateConnectionStatus(LearnerConnectionStatus.Reconnecting, _reconnectionAttempt + 1);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Runs when the connection closes for good. A null exception means StopAsync was called,
        /// as Disconnect does, so only a close caused by an error starts a new Connect cycle with
        /// its retry timer.
        /// </summary>
        async Task signalRConnection_Closed(Exception exception)
        {
            Log.Info("signalRConnection_Closed", GetDeviceProperties(), "signalRConnection_Closed");
            if (exception != null)
            {
                UpdateConnectionStatus(LearnerConnectionStatus.Reconnect);
                await Connect(true);
            }
        }

        /// <summary>
        /// Registers the three server-to-client messages. Does nothing when no connection exists
        /// yet.
        /// </summary>
        void InputMessageRegistration()
        {
            if (_signalRConnection == null)
            {
                return;
            }

            // Forgets the classroom first, so a later Connected message does not try to rejoin it,
            // then notifies the app.
            _signalRConnection.On(ClassEnded, new Action(() =>
            {
                ClassroomId = null;
                ClassEndedByInstructor?.Invoke(this, EventArgs.Empty);
            }));

            // When a classroom is remembered, resets the session status and asks the hub to put
            // this connection back into that classroom's group. SignalR group membership does not
            // carry over to a new connection.
            _signalRConnection.On(Connected, new Func<Task>(async () =>
            {
                if (ClassroomId != null)
                {
                    ClassSessionStatus = SessionStatus.Unknown;
                    await _signalRConnection.InvokeAsync(RejoinGroup, ClassroomId);
                }
            }));

            // Only strictly newer ticks are applied, and nothing is applied while the app is in
            // the background. A skipped broadcast does not advance the stored tick, so the first
            // broadcast after returning to the foreground is applied.
            _signalRConnection.On<int, int, long>(ClassStatusBroadcast, (classStatus, sessionType, tick) =>
            {
                if (_broadcastTimeStampTick < tick && !IsAppInBackground)
                {
                    _broadcastTimeStampTick = tick;
                    handleBroadcast(GetClassroomStatus(classStatus), GetSessionType(sessionType));
                }
            });
        }

        /// <summary>
        /// Raises events only on transitions. Example: from Unknown, a Lobby broadcast gives
        /// Stopped and SessionStoppedByInstructor. A following Training broadcast gives Started and
        /// SessionStartedByInstructor. A second Training broadcast changes nothing. A change of
        /// session type is checked first and fires independently.
        /// </summary>
        void handleBroadcast(ClassroomStatus classroomStatus, SessionType sessionType)
        {
            if (sessionType != ClassSessionType)
            {
                ClassSessionType = sessionType;
                SessionTypeChanged?.Invoke(this, EventArgs.Empty);
            }

            // From Unknown, every broadcast settles into Started or Stopped and fires the matching
            // event.
            if (ClassSessionStatus == SessionStatus.Unknown)
            {
                if (classroomStatus == ClassroomStatus.Training)
                {
                    ClassSessionStatus = SessionStatus.Started;
                    SessionStartedByInstructor?.Invoke(this, EventArgs.Empty);
                    return;
                }

                ClassSessionStatus = SessionStatus.Stopped;
                SessionStoppedByInstructor?.Invoke(this, EventArgs.Empty);
                return;
            }

            if (ClassSessionStatus == SessionStatus.Started && classroomStatus != ClassroomStatus.Training)
            {
                ClassSessionStatus = SessionStatus.Stopped;
                SessionStoppedByInstructor?.Invoke(this, EventArgs.Empty);
                return;
            }

            if (ClassSessionStatus == SessionStatus.Stopped && classroomStatus == ClassroomStatus.Training)
            {
                ClassSessionStatus = SessionStatus.Started;
                SessionStartedByInstructor?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Maps the wire integer to SessionType. Values outside 0..2 become Unknown, which still
        /// differs from a known current type and so raises SessionTypeChanged.
        /// </summary>
        SessionType GetSessionType(int sessionType)
        {
            switch (sessionType)
            {
                case 0:
                    return SessionType.Training;
                case 1:
                    return SessionType.Race;
                case 2:
                    return SessionType.Evaluation;
                default:
                    return SessionType.Unknown;
            }
        }

        /// <summary>
        /// Maps the wire integer to ClassroomStatus. handleBroadcast treats only Training (3) as a
        /// running session, so out-of-range values, which map to Unknown, count as stopped.
        /// </summary>
        ClassroomStatus GetClassroomStatus(int status)
        {
            switch (status)
            {
                case 0:
                    return ClassroomStatus.Welcome;
                case 1:
                    return ClassroomStatus.Lobby;
                case 2:
                    return ClassroomStatus.Warmup;
                case 3:
                    return ClassroomStatus.Training;
                case 4:
                    return ClassroomStatus.Result;
                default:
                    return ClassroomStatus.Unknown;
            }
        }

        /// <summary>
        /// Restarts the retry cycle: it resets the timer and the attempt count, then makes one
        /// StartAsync call. Failures are logged, not thrown, and left to the timer to retry every
        /// five seconds.
        /// </summary>
        public async Task Connect(bool reConnect = false)
        {
            // Detach, stop, attach, start: this restarts the five-second interval and leaves
            // exactly one Elapsed subscription, even if a cycle was already running.
            _connectionTimer.Elapsed -= ConnectionTimerElapsedAsync;
            _connectionTimer.Stop();
            _connectionTimer.Elapsed += ConnectionTimerElapsedAsync;
            _connectionTimer.Start();
            _reconnectionAttempt = 0;

            try
            {
                if (reConnect)
                {
                    UpdateConnectionStatus(LearnerConnectionStatus.Reconnect, _reconnectionAttempt + 1);
                }

                // StartAsync throws when the connection is not in the Disconnected state; that
                // error is logged below like any other.
                await _signalRConnection.StartAsync();
            }
            catch (TaskCanceledException ex)
            {
                Log.Debug(ex);
            }
            catch (Exception ex)
            {
                Log.Error("Connect SignalR", ex, "SignalRConnectionError", null);
            }
        }

        /// <summary>
        /// Cancels and disposes the token source if one is set, then clears the field. Errors are
        /// only logged.
        /// </summary>
        void CancelLastConnectRequest()
        {
            try
            {
                if (_cancellationTokenProvider != null && _cancellationTokenProvider.Token.CanBeCanceled)
                {
                    _cancellationTokenProvider.Cancel();
                    _cancellationTokenProvider.Dispose();
                    _cancellationTokenProvider = null;
                }
            }
            catch (Exception ex)
            {
                Log.Error("Cancel connect request of SignalR", ex, "SignalRCancelConnectRequest", null);
            }
        }

        /// <summary>
        /// Runs every five seconds after Connect, on a thread-pool thread, so a tick can start
        /// while an earlier tick's StartAsync is still pending. It stops once connected or once the
        /// attempt limit is passed. Otherwise it counts an attempt and calls StartAsync only from
        /// Disconnected, leaving Connecting or Reconnecting to finish on their own. It is async
        /// void, so its exceptions are caught inside.
        /// </summary>
        async void ConnectionTimerElapsedAsync(object sender, ElapsedEventArgs e)
        {
            Console.WriteLine("ConnectionTimerElapsed() - ConnectionState: " + ConnectionState + " ReconnectionAttempt: " + _reconnectionAttempt);

            if (ConnectionState == HubConnectionState.Connected || _reconnectionAttempt > MAXATTEMPCOUNT)
            {
                _connectionTimer.Elapsed -= ConnectionTimerElapsedAsync;
                _connectionTimer.Stop();

                if (ConnectionState == HubConnectionState.Connected)
                {
                    UpdateConnectionStatus(LearnerConnectionStatus.Connected);
                }

                var message = ConnectionState == HubConnectionState.Connected
                    ? "signalRConnection_Connected"
                    : "signalRConnection_Not_Connected";
                Log.Info(message, GetDeviceProperties(), "ConnectionTimerElapsedAsync");

                // Reached only when the limit was passed without connecting. The app is told the
                // learner is Disconnected, and the timer makes no further retries until Connect is
                // called again.
                if (ConnectionState != HubConnectionState.Connected && _reconnectionAttempt > MAXATTEMPCOUNT)
                {
                    CancelLastConnectRequest();
                    _cancellationTokenProvider = null;
                    UpdateConnectionStatus(LearnerConnectionStatus.Disconnected);
                }
            }
            else
            {
                try
                {
                    _reconnectionAttempt++;
                    Console.WriteLine("ConnectionTimerElapsed() Calling Connect...");
                    // The reported count runs one ahead of the incremented attempt, so the first
                    // retry shows 2 against the default maximum of 6.
                    UpdateConnectionStatus(LearnerConnectionStatus.Reconnecting, _reconnectionAttempt + 1);

                    if (ConnectionState == HubConnectionState.Disconnected)
                    {
                        await _signalRConnection.StartAsync();
                    }
                }
                catch (TaskCanceledException ex)
                {
                    Log.Debug(ex);
                }
                catch (Exception ex)
                {
                    Log.Error("Connect SignalR", ex, "SignalRConnectionError", null);
                }
            }
        }

        /// <summary>
        /// Stops the retry timer before StopAsync, so a tick cannot start the connection again.
        /// Then it forgets the classroom, so a later Connected message does not rejoin it. The
        /// resulting Closed callback has a null exception and does not reconnect.
        /// </summary>
        public async Task Disconnect()
        {
            _connectionTimer.Elapsed -= ConnectionTimerElapsedAsync;
            _connectionTimer.Stop();
            _cancellationTokenProvider = null;
            await _signalRConnection.StopAsync();
            ClassroomId = null;
        }

        /// <summary>
        /// Returns false without calling the hub when not Connected. Otherwise ClassroomId is
        /// stored from the request object whether or not the hub reports the code as valid.
        /// </summary>
        public async Task<bool> CheckClassroomCode(string classroomCode)
        {
            var isValid = false;
            if (_signalRConnection.State == HubConnectionState.Connected)
            {
                var data = new LearnerClassroomCodeData { ClassroomId = classroomCode };
                isValid = await _signalRConnection.InvokeAsync<bool>(IsClassroomIdValid, data);
                ClassroomId = data.ClassroomId;
            }

            return isValid;
        }

        /// <summary>
        /// Nothing is sent when not Connected. LearnerName is updated only after the hub call
        /// completes without throwing.
        /// </summary>
        public async Task SendLearnerNickname(LearnerNickNameData data)
        {
            if (_signalRConnection.State == HubConnectionState.Connected)
            {
                await _signalRConnection.InvokeAsync(JoinClassroom, data);
                LearnerName = data.NickName;
            }
        }

        /// <summary>
        /// Leaving is best-effort: errors are logged, and ClassroomId stays unchanged either way.
        /// </summary>
        public async Task LeaveClass()
        {
            if (_signalRConnection.State == HubConnectionState.Connected)
            {
                try
                {
                    var data = new LearnerLeaveClassData
                    {
                        ClassroomId = ClassroomId,
                        LearnerId = LearnerId
                    };
                    await _signalRConnection.InvokeAsync(LeaveClassroom, data);
                }
                catch (Exception ex)
                {
                    Log.Error("LeaveClass", ex, "LearnerServiceErrorLeaveClass", null);
                }
            }
        }

        public async Task SetHintOfImprovement(LearnerHintOfImprovementData data)
        {
            if (_signalRConnection.State == HubConnectionState.Connected)
            {
                await _signalRConnection.InvokeAsync(SetHint, data);
            }
        }

        /// <summary>
        /// Has no connection-state check. A failing InvokeAsync shows up in SendResult as a faulted
        /// task.
        /// </summary>
        public async Task SendSessionResult(LearnerResultData data)
        {
            await _signalRConnection.InvokeAsync(SetLastSessionResult, data);
        }

        /// <summary>
        /// SendSessionResult is called once here. SendResult then waits on that same task up to
        /// numberOfRetries times, each for timeoutInSeconds. With the defaults it returns true if
        /// the call completes within about 6 seconds.
        /// </summary>
        public Task<bool> SendSessionResultWithRetry(LearnerResultData data, int numberOfRetries = 3, int timeoutInSeconds = 2)
        {
            return SendResult(SendSessionResult(data), TimeSpan.FromSeconds(timeoutInSeconds), numberOfRetries);
        }

        public Task SetDeviceType(LearnerDeviceTypeData data)
        {
            return _signalRConnection.InvokeAsync(SetDeviceTypeFunction, data);
        }

        public async Task<VirtualClassroomStatus> GetClassroomStatus(LearnerClassroomStatusData data)
        {
            if (_signalRConnection.State == HubConnectionState.Connected)
            {
                return await _signalRConnection.InvokeAsync<VirtualClassroomStatus>(GetClassroomStatusFunction, data);
            }

            return null;
        }

        /// <summary>
        /// maxAttempt defaults to 6, the number of timer retries before ConnectionTimerElapsedAsync
        /// gives up.
        /// </summary>
        void UpdateConnectionStatus(LearnerConnectionStatus status, int attemptCount = 0, int maxAttempt = 6)
        {
            ConnectionStateUpdated?.Invoke(this, new LearnerConnectionStatusArgs(status, attemptCount, maxAttempt));
        }

        /// <summary>
        /// Returns true as soon as the task has completed successfully, waiting up to
        /// numberOfRetries times, each bounded by timeout. A faulted or cancelled task ends every
        /// wait at once, so the result is false after numberOfRetries quick passes. A task still
        /// running after all waits is left running. With numberOfRetries of 0 or less, the loop
        /// body still runs once.
        /// </summary>
        async Task<bool> SendResult(Task task, TimeSpan timeout, int numberOfRetries)
        {
            var count = 0;
            do
            {
                try
                {
                    var finished = await Task.WhenAny(task, Task.Delay(timeout));
                    if (finished == task && task.Status == TaskStatus.RanToCompletion)
                    {
                        return true;
                    }

                    count++;
                }
                catch (Exception ex)
                {
                    Log.Error("Exception inside SendResult", ex, "_send_result_exception", null);
                    count++;
                }
            }
            while (count < numberOfRetries);

            return false;
        }
    }
}
