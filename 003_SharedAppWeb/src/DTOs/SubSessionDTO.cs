/*
 * Describes one part of a session: its sub-session type, the activity it was scored as and its
 * recordings, on top of the grouped result figures.
 */
using SharedAppWeb.Enums;
using System;
using System.Collections.Generic;

namespace SharedAppWeb.DTOs
{
    public class SubSessionDTO : GroupResultsBaseDTO
    {
        public long SubSessionId { get; set; }
        public Guid SessionId { get; set; }
        public SubSessionType SubSessionType { get; set; }
        public SessionType ScoringActivityType { get; set; }
        public List<RecordingDTO> Recordings { get; set; }
    }
}
