// Stand-in for Xamarin.Essentials Geolocation: the phone's GPS position is set by the phone host.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    /// <summary>
    /// The phone's position. The phone host sets <see cref="Current"/> (null: no fix) and
    /// <see cref="IsEnabled"/>; both calls need the location permission, as on a phone.
    /// </summary>
    public static class Geolocation
    {
        /// <summary>
        /// Set by the phone host: where the phone is, or null when it has no fix. Default: the
        /// centre of Amsterdam.
        /// </summary>
        public static Location Current { get; set; } = new Location(52.3731, 4.8922);

        /// <summary>
        /// Set by the phone host: false when location is switched off in the phone's settings.
        /// </summary>
        public static bool IsEnabled { get; set; } = true;

        /// <summary>
        /// A fresh position, or null when the phone has no fix.
        /// </summary>
        public static Task<Location> GetLocationAsync(GeolocationRequest request)
        {
            EnsureUsable();
            if (!IsEnabled)
            {
                throw new FeatureNotEnabledException("Location services are not enabled on this phone.");
            }

            return Task.FromResult(Copy(Current));
        }

        /// <summary>
        /// The position the phone knows already, or null when it has none.
        /// </summary>
        public static Task<Location> GetLastKnownLocationAsync()
        {
            EnsureUsable();
            return Task.FromResult(Copy(Current));
        }

        private static void EnsureUsable()
        {
            if (Permissions.StatusOf(typeof(Permissions.LocationWhenInUse)) != PermissionStatus.Granted)
            {
                throw new PermissionException("LocationWhenInUse permission was not granted.");
            }
        }

        private static Location Copy(Location location) =>
            location == null ? null : new Location(location.Latitude, location.Longitude);
    }

    /// <summary>
    /// A position on earth.
    /// </summary>
    public class Location
    {
        /// <summary>
        /// Creates a position at 0, 0.
        /// </summary>
        public Location()
        {
        }

        /// <summary>
        /// Creates a position.
        /// </summary>
        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        /// <summary>
        /// Degrees north.
        /// </summary>
        public double Latitude { get; set; }

        /// <summary>
        /// Degrees east.
        /// </summary>
        public double Longitude { get; set; }
    }

    /// <summary>
    /// How a position is asked for.
    /// </summary>
    public class GeolocationRequest
    {
        /// <summary>
        /// Creates a request.
        /// </summary>
        public GeolocationRequest(GeolocationAccuracy accuracy, TimeSpan timeout)
        {
            DesiredAccuracy = accuracy;
            Timeout = timeout;
        }

        /// <summary>
        /// Wanted accuracy.
        /// </summary>
        public GeolocationAccuracy DesiredAccuracy { get; }

        /// <summary>
        /// Longest wait for a fix.
        /// </summary>
        public TimeSpan Timeout { get; }
    }

    /// <summary>
    /// Accuracy of a position request.
    /// </summary>
    public enum GeolocationAccuracy
    {
        /// <summary>About 100 to 500 metres.</summary>
        Medium = 3
    }

    /// <summary>
    /// Thrown when the phone lacks a feature.
    /// </summary>
    public class FeatureNotSupportedException : NotSupportedException
    {
        /// <summary>
        /// Creates the exception with its message.
        /// </summary>
        public FeatureNotSupportedException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// Thrown when a feature is switched off in the phone's settings.
    /// </summary>
    public class FeatureNotEnabledException : InvalidOperationException
    {
        /// <summary>
        /// Creates the exception with its message.
        /// </summary>
        public FeatureNotEnabledException(string message)
            : base(message)
        {
        }
    }
}
