// Stand-in for Plugin.Connectivity (Xam.Plugin.Connectivity): CrossConnectivity.Current, answered from the phone's network state.
using Plugin.Connectivity.Abstractions;
using Xamarin.Essentials;

namespace Plugin.Connectivity
{
    /// <summary>
    /// Entry point to the phone's connectivity.
    /// </summary>
    public static class CrossConnectivity
    {
        /// <summary>
        /// The phone's connectivity.
        /// </summary>
        public static IConnectivity Current { get; } = new PhoneConnectivity();

        private sealed class PhoneConnectivity : IConnectivity
        {
            // The phone host puts the phone offline through Xamarin.Essentials.Connectivity.NetworkAccess.
            public bool IsConnected => Xamarin.Essentials.Connectivity.NetworkAccess == NetworkAccess.Internet;
        }
    }
}
