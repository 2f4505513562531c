/*
 * Plain data for an organization and its sites. An OrganizationModel lists SiteModel entries. Each
 * site carries its own organizationId, totals for learners, compressions and ventilations, the
 * time data last arrived, and address fields.
 */
using System;
using System.Collections.Generic;

namespace QCPRClassroom.Models
{
    public class SiteModel
    {
        public int siteId { get; set; }
        public string name { get; set; }
        public DateTime lastDataRecieved { get; set; }
        public int totalLearners { get; set; }
        public int compressions { get; set; }
        public int ventilations { get; set; }
        public string country { get; set; }
        public string countryCode { get; set; }
        public string adminArea { get; set; }
        public string locality { get; set; }
        public string subLocality { get; set; }
        public string zipCode { get; set; }
        public string streetName { get; set; }
        public string houseNumber { get; set; }
        /// <summary>
        /// Nullable so that a site without coordinates can be represented.
        /// </summary>
        public double? latitude { get; set; }
        public double? longitude { get; set; }
        public int organizationId { get; set; }
    }

    public class OrganizationModel
    {
        public int organizationId { get; set; }
        public string name { get; set; }
        public bool useChinaEndpoint { get; set; }
        /// <summary>
        /// Not initialized here, so it stays null unless it is assigned.
        /// </summary>
        public List<SiteModel> sites { get; set; }
    }


}
