/*
 * Stores one part of a session with its sub-session type, the activity it was scored as and its
 * recordings, on top of the grouped result figures.
 */
using SharedAppWeb.Enums;
using System;
using System.Collections.Generic;

namespace SharedAppWeb.DbModels
{
    public class SubSession : GroupResultsBase
    {
        public long SubSessionId { get; set; }
        public Guid SessionId { get; set; }
        public SubSessionType SubSessionType { get; set; }
        public SessionType ScoringActivityType { get; set; }
        public List<Recording> Recordings { get; set; }
    }
}
