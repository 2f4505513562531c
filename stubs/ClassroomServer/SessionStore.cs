// Stand-in for the classroom REST service's storage: the class sessions the app uploads.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using SharedAppWeb.DTOs;

namespace ClassroomServer
{
    /// <summary>
    /// Sessions as received (the app's Newtonsoft JSON, PascalCase), one per SessionId: a re-sent
    /// session replaces the earlier copy. With a data folder, each upload is also appended to
    /// sessions.jsonl there, which is read back at start.
    /// </summary>
    public sealed class SessionStore
    {
        /// <summary>
        /// Reads what Newtonsoft writes: any casing, and NaN or infinity written as strings.
        /// </summary>
        static readonly JsonSerializerOptions ReadOptions = new JsonSerializerOptions
        {
            PropertyNameCaseInsensitive = true,
            NumberHandling = JsonNumberHandling.AllowReadingFromString | JsonNumberHandling.AllowNamedFloatingPointLiterals
        };

        readonly object _gate = new object();
        readonly List<(Guid Id, string Json)> _sessions = new List<(Guid, string)>();
        readonly string _file;

        public SessionStore(string dataFolder)
        {
            if (string.IsNullOrEmpty(dataFolder))
            {
                return;
            }

            Directory.CreateDirectory(dataFolder);
            _file = Path.Combine(dataFolder, "sessions.jsonl");
            if (File.Exists(_file))
            {
                foreach (var line in File.ReadLines(_file).Where(l => !string.IsNullOrWhiteSpace(l)))
                {
                    Keep(Parse(line).SessionId, line);
                }
            }
        }

        /// <summary>
        /// Reads the body as a SessionDTO; throws JsonException when it is not one.
        /// </summary>
        public static SessionDTO Parse(string json)
        {
            return JsonSerializer.Deserialize<SessionDTO>(json, ReadOptions) ?? throw new JsonException("The body is not a session");
        }

        public void Add(Guid sessionId, string json)
        {
            // One line per session in the file, as sent.
            var line = JsonSerializer.Serialize(JsonSerializer.Deserialize<JsonElement>(json));
            lock (_gate)
            {
                Keep(sessionId, line);
                if (_file != null)
                {
                    File.AppendAllText(_file, line + Environment.NewLine);
                }
            }
        }

        /// <summary>
        /// All sessions as a JSON array, in the order first received.
        /// </summary>
        public string AllAsJson()
        {
            lock (_gate)
            {
                return "[" + string.Join(",", _sessions.Select(s => s.Json)) + "]";
            }
        }

        public string GetAsJson(Guid sessionId)
        {
            lock (_gate)
            {
                return _sessions.FirstOrDefault(s => s.Id == sessionId).Json;
            }
        }

        void Keep(Guid sessionId, string json)
        {
            var index = _sessions.FindIndex(s => s.Id == sessionId);
            if (index >= 0)
            {
                _sessions[index] = (sessionId, json);
            }
            else
            {
                _sessions.Add((sessionId, json));
            }
        }
    }
}
