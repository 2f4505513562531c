// Stand-in for Xamarin.Essentials Geocoding: the phone's reverse geocoder.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Turns a position into addresses. The phone host may set <see cref="Resolver"/>; without it,
    /// a position within 50 km of one of a few known cities gives that city.
    /// </summary>
    public static class Geocoding
    {
        private static readonly Placemark[] _knownPlaces =
        {
            new Placemark(new Location(52.3731, 4.8922), "NL", "Netherlands", "North Holland", "Amsterdam", "Amsterdam", "Centrum"),
            new Placemark(new Location(39.9042, 116.4074), "CN", "China", "Beijing", "Beijing", "Beijing", "Dongcheng"),
            new Placemark(new Location(40.7128, -74.0060), "US", "United States", "New York", "New York County", "New York", "Manhattan")
        };

        /// <summary>
        /// Set by the phone host: the addresses at a latitude and longitude. Null uses the known
        /// cities.
        /// </summary>
        public static Func<double, double, IEnumerable<Placemark>> Resolver { get; set; }

        /// <summary>
        /// The addresses at a position, nearest first; empty when none is known.
        /// </summary>
        public static Task<IEnumerable<Placemark>> GetPlacemarksAsync(double latitude, double longitude)
        {
            var resolver = Resolver;
            if (resolver != null)
            {
                return Task.FromResult(resolver(latitude, longitude) ?? Enumerable.Empty<Placemark>());
            }

            IEnumerable<Placemark> found = _knownPlaces
                .Select(p => (Place: p, Km: DistanceKm(latitude, longitude, p.Location.Latitude, p.Location.Longitude)))
                .Where(p => p.Km <= 50)
                .OrderBy(p => p.Km)
                .Select(p => p.Place)
                .ToList();
            return Task.FromResult(found);
        }

        private static double DistanceKm(double lat1, double lon1, double lat2, double lon2)
        {
            const double earthRadiusKm = 6371;
            double dLat = ToRadians(lat2 - lat1);
            double dLon = ToRadians(lon2 - lon1);
            double a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2)
                + Math.Cos(ToRadians(lat1)) * Math.Cos(ToRadians(lat2)) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
            return 2 * earthRadiusKm * Math.Asin(Math.Min(1, Math.Sqrt(a)));
        }

        private static double ToRadians(double degrees) => degrees * Math.PI / 180;
    }

    /// <summary>
    /// An address.
    /// </summary>
    public class Placemark
    {
        /// <summary>
        /// Creates an empty address.
        /// </summary>
        public Placemark()
        {
        }

        /// <summary>
        /// Creates an address.
        /// </summary>
        public Placemark(Location location, string countryCode, string countryName, string adminArea, string subAdminArea, string locality, string subLocality)
        {
            Location = location;
            CountryCode = countryCode;
            CountryName = countryName;
            AdminArea = adminArea;
            SubAdminArea = subAdminArea;
            Locality = locality;
            SubLocality = subLocality;
        }

        /// <summary>
        /// Position of the address.
        /// </summary>
        public Location Location { get; set; }

        /// <summary>
        /// ISO country code, e.g. "NL".
        /// </summary>
        public string CountryCode { get; set; }

        /// <summary>
        /// Country name.
        /// </summary>
        public string CountryName { get; set; }

        /// <summary>
        /// State or province.
        /// </summary>
        public string AdminArea { get; set; }

        /// <summary>
        /// County.
        /// </summary>
        public string SubAdminArea { get; set; }

        /// <summary>
        /// City.
        /// </summary>
        public string Locality { get; set; }

        /// <summary>
        /// District of the city.
        /// </summary>
        public string SubLocality { get; set; }
    }
}
