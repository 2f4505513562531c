// Stand-in for the virtual-classroom web service: the classes in memory, their session state and their learners.
using System;
using System.Collections.Generic;
using System.Linq;

namespace ClassroomServer
{
    /// <summary>
    /// Class status numbers as the app reads them from ClassStatusBroadcast (3 = a session is running).
    /// </summary>
    public enum ClassStatus
    {
        Welcome = 0,
        Lobby = 1,
        Warmup = 2,
        Training = 3,
        Result = 4
    }

    /// <summary>
    /// Outcome of an instructor command on a class.
    /// </summary>
    public enum CommandOutcome
    {
        Done,
        UnknownClass,
        ClassEnded,
        NoSessionRunning
    }

    /// <summary>
    /// One result a learner sent with SetLastSessionResult.
    /// </summary>
    public sealed class LearnerResult
    {
        public int Score { get; set; }
        public bool IsIntermediateResult { get; set; }
        public int MajorFlaw { get; set; }
        public int NumberOfCompressions { get; set; }
        public LearnerLocation Location { get; set; }
        public DateTime Received { get; set; }
    }

    /// <summary>
    /// Where the learner's phone says it is; any part may be missing.
    /// </summary>
    public sealed class LearnerLocation
    {
        public string Country { get; set; }
        public string State { get; set; }
        public string City { get; set; }
    }

    /// <summary>
    /// A learner as the instructor sees it.
    /// </summary>
    public sealed class LearnerView
    {
        public string LearnerId { get; set; }
        public string NickName { get; set; }
        /// <summary>
        /// The app's DeviceType: 0 LittleAnne (a manikin), 1 VirtualManikin (the camera); null until sent.
        /// </summary>
        public int? DeviceType { get; set; }
        public string DeviceTypeName { get; set; }
        public bool Connected { get; set; }
        public bool Left { get; set; }
        public DateTime Joined { get; set; }
        public int? LastHint { get; set; }
        public List<int> Hints { get; set; }
        public LearnerResult LastResult { get; set; }
        public List<LearnerResult> Results { get; set; }
    }

    /// <summary>
    /// A class as the instructor sees it.
    /// </summary>
    public sealed class ClassView
    {
        public string ClassroomId { get; set; }
        public int Status { get; set; }
        public string StatusName { get; set; }
        public int SessionType { get; set; }
        public DateTime? SessionStarted { get; set; }
        public bool Ended { get; set; }
        public DateTime Created { get; set; }
        public List<LearnerView> Learners { get; set; }
    }

    /// <summary>
    /// All classes of this server, guarded by one lock. Learners are keyed by the learner id the app
    /// sends and follow the connection that last spoke for them.
    /// </summary>
    public sealed class Classrooms
    {
        readonly object _gate = new object();
        readonly Dictionary<string, Room> _rooms = new Dictionary<string, Room>();
        readonly Random _random = new Random();
        long _lastTick;

        sealed class Room
        {
            public string Id;
            public ClassStatus Status = ClassStatus.Lobby;
            public int SessionType;
            public DateTime? SessionStarted;
            public bool Ended;
            public DateTime Created = DateTime.UtcNow;
            public readonly List<Learner> Learners = new List<Learner>();
        }

        sealed class Learner
        {
            public string Id;
            public string NickName;
            public int? DeviceType;
            public string ConnectionId;
            public bool Connected;
            public bool Left;
            public DateTime Joined;
            public readonly List<int> Hints = new List<int>();
            public readonly List<LearnerResult> Results = new List<LearnerResult>();
        }

        /// <summary>
        /// Opens a new class with a fresh six-digit code, waiting in the lobby.
        /// </summary>
        public ClassView Create()
        {
            lock (_gate)
            {
                string id;
                do
                {
                    id = _random.Next(100000, 1000000).ToString();
                }
                while (_rooms.ContainsKey(id));

                var room = new Room { Id = id };
                _rooms.Add(id, room);
                return View(room);
            }
        }

        /// <summary>
        /// True for the code of a class that exists and has not ended.
        /// </summary>
        public bool IsOpen(string classroomId)
        {
            lock (_gate)
            {
                return Open(classroomId) != null;
            }
        }

        /// <summary>
        /// Adds the learner to an open class, or renames and reconnects one already in it.
        /// </summary>
        public bool Join(string classroomId, string learnerId, string nickName, string connectionId)
        {
            lock (_gate)
            {
                var room = Open(classroomId);
                if (room == null || string.IsNullOrEmpty(learnerId))
                {
                    return false;
                }

                var learner = room.Learners.FirstOrDefault(l => l.Id == learnerId);
                if (learner == null)
                {
                    learner = new Learner { Id = learnerId, Joined = DateTime.UtcNow };
                    room.Learners.Add(learner);
                }

                learner.NickName = nickName;
                learner.Left = false;
                Attach(learner, connectionId);
                return true;
            }
        }

        /// <summary>
        /// Records the learner's device type; false when the learner has not joined the open class.
        /// </summary>
        public bool SetDeviceType(string classroomId, string learnerId, string connectionId, int deviceType)
        {
            return Change(classroomId, learnerId, connectionId, l => l.DeviceType = deviceType);
        }

        /// <summary>
        /// Records a hint of improvement; false when the learner has not joined the open class.
        /// </summary>
        public bool AddHint(string classroomId, string learnerId, string connectionId, int hint)
        {
            return Change(classroomId, learnerId, connectionId, l => l.Hints.Add(hint));
        }

        /// <summary>
        /// Records a session result; false when the learner has not joined the open class.
        /// </summary>
        public bool AddResult(string classroomId, string learnerId, string connectionId, LearnerResult result)
        {
            return Change(classroomId, learnerId, connectionId, l => l.Results.Add(result));
        }

        /// <summary>
        /// Marks a learner as having left the class; false when not in it.
        /// </summary>
        public bool Leave(string classroomId, string learnerId)
        {
            lock (_gate)
            {
                var learner = Find(classroomId)?.Learners.FirstOrDefault(l => l.Id == learnerId);
                if (learner == null)
                {
                    return false;
                }

                learner.Left = true;
                learner.Connected = false;
                learner.ConnectionId = null;
                return true;
            }
        }

        /// <summary>
        /// Marks the learners that used this connection as offline.
        /// </summary>
        public void ConnectionLost(string connectionId)
        {
            lock (_gate)
            {
                foreach (var learner in _rooms.Values.SelectMany(r => r.Learners).Where(l => l.ConnectionId == connectionId))
                {
                    learner.Connected = false;
                }
            }
        }

        /// <summary>
        /// Starts a session of the given wire type (the app reads 0, 1, 2; other numbers as unknown).
        /// </summary>
        public CommandOutcome StartSession(string classroomId, int sessionType)
        {
            lock (_gate)
            {
                var outcome = Check(classroomId, out var room);
                if (outcome == CommandOutcome.Done)
                {
                    room.Status = ClassStatus.Training;
                    room.SessionType = sessionType;
                    room.SessionStarted = DateTime.UtcNow;
                }

                return outcome;
            }
        }

        /// <summary>
        /// Stops the running session; the class moves to its results.
        /// </summary>
        public CommandOutcome StopSession(string classroomId)
        {
            lock (_gate)
            {
                var outcome = Check(classroomId, out var room);
                if (outcome == CommandOutcome.Done)
                {
                    if (room.Status != ClassStatus.Training)
                    {
                        return CommandOutcome.NoSessionRunning;
                    }

                    room.Status = ClassStatus.Result;
                }

                return outcome;
            }
        }

        /// <summary>
        /// Ends the class, and a session still running with it; its code is no longer valid.
        /// </summary>
        public CommandOutcome End(string classroomId)
        {
            lock (_gate)
            {
                var outcome = Check(classroomId, out var room);
                if (outcome == CommandOutcome.Done)
                {
                    room.Ended = true;
                    if (room.Status == ClassStatus.Training)
                    {
                        room.Status = ClassStatus.Result;
                    }
                }

                return outcome;
            }
        }

        /// <summary>
        /// The class's current status and session type with a new tick, for ClassStatusBroadcast;
        /// null for a class that does not exist or has ended.
        /// </summary>
        public (int Status, int SessionType, long Tick)? Broadcast(string classroomId)
        {
            lock (_gate)
            {
                var room = Open(classroomId);
                if (room == null)
                {
                    return null;
                }

                // The app drops a broadcast whose tick is not above the last one applied.
                _lastTick = Math.Max(_lastTick + 1, DateTime.UtcNow.Ticks);
                return ((int)room.Status, room.SessionType, _lastTick);
            }
        }

        /// <summary>
        /// The class as the app's GetClassroomStatus reads it; null for an unknown class.
        /// </summary>
        public (int Status, int SessionType, DateTime? SessionStarted)? Status(string classroomId)
        {
            lock (_gate)
            {
                var room = Find(classroomId);
                return room == null ? null : ((int)room.Status, room.SessionType, room.SessionStarted);
            }
        }

        public ClassView Get(string classroomId)
        {
            lock (_gate)
            {
                var room = Find(classroomId);
                return room == null ? null : View(room);
            }
        }

        public List<ClassView> All()
        {
            lock (_gate)
            {
                return _rooms.Values.OrderBy(r => r.Created).Select(View).ToList();
            }
        }

        /// <summary>
        /// Moves the learner to the calling connection, then applies the change.
        /// </summary>
        bool Change(string classroomId, string learnerId, string connectionId, Action<Learner> change)
        {
            lock (_gate)
            {
                var learner = Open(classroomId)?.Learners.FirstOrDefault(l => l.Id == learnerId);
                if (learner == null)
                {
                    return false;
                }

                Attach(learner, connectionId);
                change(learner);
                return true;
            }
        }

        Room Find(string classroomId)
        {
            return classroomId != null && _rooms.TryGetValue(classroomId, out var room) ? room : null;
        }

        Room Open(string classroomId)
        {
            var room = Find(classroomId);
            return room == null || room.Ended ? null : room;
        }

        CommandOutcome Check(string classroomId, out Room room)
        {
            room = Find(classroomId);
            if (room == null)
            {
                return CommandOutcome.UnknownClass;
            }

            return room.Ended ? CommandOutcome.ClassEnded : CommandOutcome.Done;
        }

        static void Attach(Learner learner, string connectionId)
        {
            learner.ConnectionId = connectionId;
            learner.Connected = true;
        }

        static ClassView View(Room room)
        {
            return new ClassView
            {
                ClassroomId = room.Id,
                Status = (int)room.Status,
                StatusName = room.Status.ToString(),
                SessionType = room.SessionType,
                SessionStarted = room.SessionStarted,
                Ended = room.Ended,
                Created = room.Created,
                Learners = room.Learners.Select(l => new LearnerView
                {
                    LearnerId = l.Id,
                    NickName = l.NickName,
                    DeviceType = l.DeviceType,
                    DeviceTypeName = l.DeviceType switch { 0 => "LittleAnne", 1 => "VirtualManikin", null => null, _ => "Unknown" },
                    Connected = l.Connected,
                    Left = l.Left,
                    Joined = l.Joined,
                    LastHint = l.Hints.Count > 0 ? l.Hints[^1] : null,
                    Hints = l.Hints.ToList(),
                    LastResult = l.Results.LastOrDefault(),
                    Results = l.Results.ToList()
                }).ToList()
            };
        }
    }
}
