/*
 * Records one audit entry: an id, a creation time, a type label and its data as text.
 */
using System;

namespace SharedAppWeb.DbModels
{
    public class AuditLog
    {
        public Guid Id { get; set; }
        public DateTime Created { get; set; }
        public string Type { get; set; }
        public string Data { get; set; }
    }
}
