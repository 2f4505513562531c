// Stand-in for QCPR.PCL.Models.LocationProviderStatus: why a position could not be had.
namespace QCPR.PCL.Models
{
    /// <summary>
    /// State of the phone's location provider.
    /// </summary>
    public enum LocationProviderStatus
    {
        /// <summary>Not known.</summary>
        Unknown,

        /// <summary>The phone cannot give a position.</summary>
        NotSupported,

        /// <summary>The user has not allowed location.</summary>
        NotAllowedByUser,

        /// <summary>Any other failure.</summary>
        OtherError
    }
}
