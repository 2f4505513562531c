/*
 * Stores an organization with its flags, its sites and its course type links.
 */
using System.Collections.Generic;

namespace SharedAppWeb.DbModels
{
    public class Organization
    {

        public long OrganizationId { get; set; }
        public string Name { get; set; }
        public bool UseChinaEndpoint { get; set; }
        public bool IsDisabled { get; set; }

        /// <summary>
        /// Unlike OrganizationDTO, no constructor sets this list, so it stays null unless it is
        /// loaded or assigned.
        /// </summary>
        public List<Site> Sites { get; set; }

        public virtual ICollection<OrganizationCourseType> OrganizationCourseTypes { get; set; }
    }
}
