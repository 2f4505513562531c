/*
 * Stores a site with its organization, activity totals, address, coordinates and Heartsaver pin
 * code, plus a nullable count of pin code uses.
 */
namespace SharedAppWeb.DbModels
{
    public class Site
    {
        public long SiteId { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Reached only through navigation, since this class, unlike SiteDTO, has no OrganizationId
        /// property.
        /// </summary>
        public Organization Organization { get; set; }
        public System.DateTimeOffset LastDataRecieved { get; set; }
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
        public float? Latitude { get; set; }
        public float? Longitude { get; set; }
        public string HeartsaverPinCode { get; set; }
        /// <summary>
        /// Neither SiteDTO nor PostSiteDTO has a matching field.
        /// </summary>
        public int? HeartsaverPinCodeNumberOfUsage { get; set; }
    }
}
