/*
 * Gets the device's position and country through Xamarin.Essentials and platform services.
 * GetLocationAsync asks for a fresh medium-accuracy fix, turns it into an address through a
 * platform IAddress service and caches that address as LastKnownLocation. GetStatus makes the same
 * request only to map any exception to a provider status. GetCountryCodeFromGpsOrLocale and
 * GetLearnerLocation reverse-geocode the stored last known position instead. The first falls back
 * to the device region code and the second to null. These asynchronous lookups catch their
 * exceptions and do not throw them to the caller.
 */
using Zalrevel.PCL.Common.Helpers;
using Prism.Services;
using QCPR.PCL.GeoLocation;
using QCPR.PCL.Models;
using QCPRClassroom.Interfaces;
using QCPRClassroom.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Location = QCPR.PCL.GeoLocation.Location;

namespace QCPRClassroom.Services
{
    /// <summary>
    /// Wrapper class for the Xamarin.Essentials Geolocation plugin.
    /// https://devblogs.microsoft.com/xamarin/xamarin-essentials-location-services/
    /// </summary>
    public class GeolocationService : IGeolocationService
    {
        private readonly IDeviceRegion _deviceRegion;

        public GeolocationService(IDependencyService dependencyService)
        {
            // The region service is fetched once at construction and is used only for the locale
            // fallback.
            _deviceRegion = dependencyService.Get<IDeviceRegion>();
        }

        /// <summary>
        /// Set only when GetLocationAsync gets a non-null address, so a failed lookup leaves the
        /// earlier value in place.
        /// </summary>
        public Location LastKnownLocation { get; private set; }

        /// <summary>
        /// Copies placemark fields one to one; the placemark and its Location must be non-null
        /// because both are dereferenced.
        /// </summary>
        public Location LocationFromPlacemark(Placemark essentialsPlacemark)
        {
            var location = new Location
            {
                Country = essentialsPlacemark.CountryName,
                CountryCode = essentialsPlacemark.CountryCode,
                Latitude = essentialsPlacemark.Location.Latitude,
                Longitude = essentialsPlacemark.Location.Longitude,
                Locality = essentialsPlacemark.Locality,
                SubLocality = essentialsPlacemark.SubLocality,
                AdminArea = essentialsPlacemark.AdminArea,
                SubAdminArea = essentialsPlacemark.SubAdminArea
            };

            return location;
        }

        private LearnerLocationData LearnerLocationFromPlacemark(Placemark placemark)
        {
            var learnerLocation = new LearnerLocationData
            {
                Country = placemark.CountryName,
                State = placemark.AdminArea,
                City = placemark.Locality
            };
            return learnerLocation;
        }

        public async Task<Location> GetLocationAsync()
        {
            // This blank Location is returned on every failure path, so callers get an empty
            // object rather than null.
            Location location = new Location();

            try
            {
                Xamarin.Essentials.Location result = await Xamarin.Essentials.Geolocation.GetLocationAsync(new GeolocationRequest(GeolocationAccuracy.Medium, TimeSpan.FromSeconds(10)));

                if (result != null)
                {
                    // The address comes from Xamarin.Forms' static DependencyService, not from the
                    // injected dependency service.
                    var qcprlocation = await Xamarin.Forms.DependencyService.Get<IAddress>().GetAddress(result.Latitude, result.Longitude);
                    if (qcprlocation != null)
                    {
                        LastKnownLocation = qcprlocation;

                        return LastKnownLocation;
                    }
                }
            }
            catch (PermissionException)
            {
                // A refused permission is logged as info rather than as an error, and the method
                // still returns the blank result.
                Log.Info("LocationPermissionNotGranted", new Dictionary<string, string> { { "message", "Location permission not granted by user" } });
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex, "LOC_01");
            }

            return location;
        }


        /// <summary>
        /// Gets the status of the Xamarin.Essentials geolocation plugin.
        /// </summary>
        /// <returns>The status of the plugin.</returns>
        public async Task<LocationProviderStatus> GetStatus()
        {
            LocationProviderStatus status = LocationProviderStatus.Unknown;

            try
            {
                // The fix itself is discarded, so success leaves the status Unknown and only a
                // thrown exception sets a more specific value.
                await Xamarin.Essentials.Geolocation.GetLocationAsync(new GeolocationRequest(GeolocationAccuracy.Medium, TimeSpan.FromSeconds(10)));
            }
            catch (FeatureNotSupportedException)
            {
                status = LocationProviderStatus.NotSupported;
            }
            catch (FeatureNotEnabledException)
            {
                // A location feature that is switched off is reported the same way as one that is
                // not supported.
                status = LocationProviderStatus.NotSupported;
            }
            catch (PermissionException)
            {
                status = LocationProviderStatus.NotAllowedByUser;
            }
            catch (Exception)
            {
                status = LocationProviderStatus.OtherError;
            }

            return status;
        }

        public string GetCountryCodeFromLocale()
        {
            return _deviceRegion.GetRegionCode();
        }

        public bool IsLocatedInChinaBasedOnCountryCode(string countryCode)
        {
            // ToLower makes the match ignore case, so "CN" and "cn" both give true, and a null
            // code throws here.
            switch (countryCode.ToLower())
            {
                case "cn":
                    return true;
                default:
                    return false;
            }
        }

        public async Task<string> GetCountryCodeFromGpsOrLocale()
        {
            try
            {
                // Uses the stored last known position rather than a new fix, so a device with no
                // stored fix goes straight to the locale fallback.
                var lastKnown = await Xamarin.Essentials.Geolocation.GetLastKnownLocationAsync();
                if (lastKnown != null)
                {
                    var placemarks = await Xamarin.Essentials.Geocoding.GetPlacemarksAsync(lastKnown.Latitude, lastKnown.Longitude);

                    var placemark = placemarks?.FirstOrDefault();
                    if (placemark != null)
                        return placemark.CountryCode;
                }

            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex, "LOC_01");
            }

            // Reached when there is no stored fix, no placemark or an exception, so a region code
            // "GB" comes back as "gb".
            return GetCountryCodeFromLocale().ToLower();
        }

        public async Task<LearnerLocationData> GetLearnerLocation()
        {
            try
            {
                var lastKnown = await Xamarin.Essentials.Geolocation.GetLastKnownLocationAsync();
                if (lastKnown != null)
                {
                    var placemarks = await Xamarin.Essentials.Geocoding.GetPlacemarksAsync(lastKnown.Latitude, lastKnown.Longitude);

                    var placemark = placemarks?.FirstOrDefault();
                    if (placemark != null)
                        return LearnerLocationFromPlacemark(placemark);
                }

            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex, "LOC_02");
            }

            // Null, not an empty object, tells the caller that no learner location could be found.
            return null;
        }
    }
}
