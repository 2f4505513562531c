/*
 * Turns a latitude and longitude into a Location, asynchronously.
 */
using System.Threading.Tasks;
using QCPR.PCL.GeoLocation;
using QCPR.PCL.Models;

namespace QCPRClassroom.Interfaces
{
    public interface IAddress
    {
        Task<Location> GetAddress(double latitude, double longitude);
    }
}
