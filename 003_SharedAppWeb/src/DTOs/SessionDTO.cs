/*
 * Describes a whole session: grouped result figures and learner count, app version, optional
 * organization, site and course type ids, its sub-sessions and learners, update time and place.
 */
using System;
using System.Collections.Generic;

namespace SharedAppWeb.DTOs
{
    public class SessionDTO : GroupResultsBaseDTO
    {
        public string ApplicationVersion { get; set; }
        public Guid SessionId { get; set; }
        public long? OrganizationId { get; set; }
        public long? SiteId { get; set; }
        public long? CourseTypeId { get; set; }
        /// <summary>
        /// No constructor creates these lists, so both stay null until assigned.
        /// </summary>
        public List<SubSessionDTO> SubSessions { get; set; }
        public List<LearnerDTO> Learners { get; set; }
        public DateTimeOffset Updated { get; set; }
        /// <summary>
        /// Double precision here, while the site classes use float.
        /// </summary>
        public double? Latitude { get; set; }
        public double? Longitude { get; set; }
        public string Country { get; set; }
        public string CountryCode { get; set; }
        public string AdminArea { get; set; }
        public string Locality { get; set; }
        public string SubLocality { get; set; }
    }
}
