// Stand-in for QCPR.PCL.GeoLocation.Location: a position with its address.
namespace QCPR.PCL.GeoLocation
{
    /// <summary>
    /// A position with the address found there.
    /// </summary>
    public class Location
    {
        /// <summary>Country name.</summary>
        public string Country { get; set; }

        /// <summary>ISO country code.</summary>
        public string CountryCode { get; set; }

        /// <summary>State or province.</summary>
        public string AdminArea { get; set; }

        /// <summary>County.</summary>
        public string SubAdminArea { get; set; }

        /// <summary>City.</summary>
        public string Locality { get; set; }

        /// <summary>District of the city.</summary>
        public string SubLocality { get; set; }

        /// <summary>Degrees north.</summary>
        public double Latitude { get; set; }

        /// <summary>Degrees east.</summary>
        public double Longitude { get; set; }
    }
}
