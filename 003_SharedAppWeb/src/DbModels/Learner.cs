/*
 * Stores one learner's result figures with the learner's session id, profile and manikin details,
 * field for field like LearnerDTO.
 */
using SharedAppWeb.Enums;
using System;

namespace SharedAppWeb.DbModels
{
    public class Learner : ResultBase
    {
        public long LearnerId { get; set; }
        public Guid SessionId { get; set; }
        public Gender Gender { get; set; }
        public int? YearOfBirth { get; set; }
        public string ManikinName { get; set; }
        public string ManikinSensorUid { get; set; }
        public string ManikinFirmwareVersion { get; set; }
    }
}
