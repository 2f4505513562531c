/*
 * Stores a session with its grouped result figures, app version, optional organization, site and
 * course type ids, learners, sub-sessions, update time and place. Organization, site and course
 * type are plain ids here, with no navigation objects.
 */
using System;
using System.Collections.Generic;

namespace SharedAppWeb.DbModels
{
    public class Session : GroupResultsBase
    {
        public string ApplicationVersion { get; set; }
        public Guid SessionId { get; set; }
        public long? OrganizationId { get; set; }
        public long? SiteId { get; set; }
        public long? CourseTypeId { get; set; }
        public List<Learner> Learners { get; set; }
        public List<SubSession> SubSessions { get; set; }
        public DateTimeOffset Updated { get; set; }
        /// <summary>
        /// Double precision, unlike the float coordinates on Site.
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
