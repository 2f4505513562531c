// Stand-in for Xamarin.Essentials Connectivity: whether the phone is online is set by the phone host.
namespace Xamarin.Essentials
{
    /// <summary>
    /// Network state of the phone.
    /// </summary>
    public static class Connectivity
    {
        /// <summary>
        /// Set by the phone host (default <see cref="Xamarin.Essentials.NetworkAccess.Internet"/>;
        /// <see cref="Xamarin.Essentials.NetworkAccess.None"/> puts the phone offline).
        /// </summary>
        public static NetworkAccess NetworkAccess { get; set; } = NetworkAccess.Internet;
    }

    /// <summary>
    /// How far the phone's network reaches.
    /// </summary>
    public enum NetworkAccess
    {
        /// <summary>Not known.</summary>
        Unknown,

        /// <summary>No network.</summary>
        None,

        /// <summary>The internet can be reached.</summary>
        Internet
    }
}
