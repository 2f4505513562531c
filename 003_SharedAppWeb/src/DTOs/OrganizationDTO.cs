/*
 * Describes an organization with its flags, its sites and its course types.
 */
using System.Collections.Generic;

namespace SharedAppWeb.DTOs
{
    public class OrganizationDTO
    {
        /// <summary>
        /// Starts both lists empty rather than null, so callers can add to them or enumerate them
        /// right away.
        /// </summary>
        public OrganizationDTO()
        {
            Sites = new List<SiteDTO>();
            CourseTypes = new List<CourseTypeDTO>();
        }

        public long OrganizationId { get; set; }
        public string Name { get; set; }
        public bool UseChinaEndpoint { get; set; }
        public bool IsDisabled { get; set; }
        public List<SiteDTO> Sites { get; set; }
        public List<CourseTypeDTO> CourseTypes { get; set; }
    }
}
