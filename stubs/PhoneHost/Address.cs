// Stand-in for the platform head's address lookup (005's Address, Android's Geocoder): the phone's geocoder.
using System.Linq;
using System.Threading.Tasks;
using QCPRClassroom.Interfaces;
using Xamarin.Essentials;
using Location = QCPR.PCL.GeoLocation.Location;

namespace PhoneHost
{
	/// <summary>The nearest address to a position, from the phone's geocoder; null when it knows none.</summary>
	public sealed class Address : IAddress
	{
		/// <inheritdoc />
		public async Task<Location> GetAddress(double latitude, double longitude)
		{
			var place = (await Geocoding.GetPlacemarksAsync(latitude, longitude)).FirstOrDefault();
			if (place == null)
				return null;
			return new Location
			{
				Country = place.CountryName,
				CountryCode = place.CountryCode,
				Latitude = place.Location.Latitude,
				Longitude = place.Location.Longitude,
				Locality = place.Locality,
				SubLocality = place.SubLocality,
				AdminArea = place.AdminArea,
				SubAdminArea = place.SubAdminArea,
			};
		}
	}
}
