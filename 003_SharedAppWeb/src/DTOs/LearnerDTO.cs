/*
 * Holds one learner's result figures, inherited from ResultBaseDTO, plus the learner's session,
 * profile and the manikin used.
 */
using SharedAppWeb.Enums;
using System;

namespace SharedAppWeb.DTOs
{
    public class LearnerDTO : ResultBaseDTO
    {
        public long LearnerId { get; set; }
        public Guid SessionId { get; set; }
        public Gender Gender { get; set; }
        /// <summary>
        /// Nullable, so the year may be absent.
        /// </summary>
        public int? YearOfBirth { get; set; }
        public string ManikinName { get; set; }
        public string ManikinSensorUid { get; set; }
        public string ManikinFirmwareVersion { get; set; }
    }
}
