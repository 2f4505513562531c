/*
 * Carries a site's name, activity totals, postal address, coordinates and organization id. It has
 * the same fields as SiteDTO except the mode and the Heartsaver pin code settings.
 */
using System;

namespace SharedAppWeb.DTOs
{
    public class PostSiteDTO
    {
        /// <summary>
        /// Nullable here, while DbModels.Site keys sites with a plain long.
        /// </summary>
        public long? SiteId { get; set; }
        public string Name { get; set; }
        public DateTimeOffset LastDataRecieved { get; set; }
        public long TotalLearners { get; set; }
        public int Compressions { get; set; }
        public int Ventilations { get; set; }

        public string Country { get; set; }
        public string CountryCode { get; set; }
        public string AdminArea { get; set; }
        public string Locality { get; set; }
        public string SubLocality { get; set; }
        public string ZipCode { get; set; }
        public string StreetName { get; set; }
        public string HouseNumber { get; set; }
        /// <summary>
        /// Single precision, matching Site, while sessions store coordinates as double.
        /// </summary>
        public float? Latitude { get; set; }
        public float? Longitude { get; set; }
        public long OrganizationId { get; set; }
    }
}
