/*
 * Reverse-geocodes a coordinate with the platform Geocoder, using a locale built from "en-US", and
 * maps the first match into the shared Location model.
 */
using Android.Locations;
using Java.Util;
using QCPRClassroom.Interfaces;
using System.Threading.Tasks;
using Android;
using Location = QCPR.PCL.GeoLocation.Location;

namespace QCPRClassroom.Droid.Services
{
    public class Address : IAddress
    {
        public async Task<Location> GetAddress(double latitude, double longitude)
        {
            Locale locale = new Java.Util.Locale("en-US");
            var geocoder = new Geocoder(Android.App.Application.Context, locale);
            // At most one result is requested. A null or empty list makes the method return null,
            // so callers must handle the case of no match.
            var addresses = await geocoder.GetFromLocationAsync(latitude, longitude, 1);

            if (addresses != null && addresses.Count > 0)
            {
                Android.Locations.Address deviceAddress = addresses[0];
                // Latitude and Longitude come from the matched address, not from the coordinates
                // passed in.
                return new Location()
                {
                    Country = deviceAddress.CountryName,
                    CountryCode = deviceAddress.CountryCode,
                    Latitude = deviceAddress.Latitude,
                    Longitude = deviceAddress.Longitude,
                    Locality = deviceAddress.Locality,
                    SubLocality = deviceAddress.SubLocality,
                    AdminArea = deviceAddress.AdminArea,
                    SubAdminArea = deviceAddress.SubAdminArea,
                };
            }
            return null;
        }
    }
}
