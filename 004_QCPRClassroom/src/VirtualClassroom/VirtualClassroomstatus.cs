/*
 * Holds a virtual classroom's status, its session type and, if known, when the session started.
 */
using System;

namespace QCPRClassroom.VirtualClassroom
{
    public class VirtualClassroomStatus
    {
        public VirtualClassroomStatusEnum ClassroomStatus { get; set; }

        public VirtualClassroomSessionEnum SessionType { get; set; }
        
        public DateTime? SessionStarted { get; set; }
    }
}
