// Stand-in for Plugin.Connectivity (Xam.Plugin.Connectivity): the IConnectivity contract.
namespace Plugin.Connectivity.Abstractions
{
    /// <summary>
    /// Connectivity of the phone.
    /// </summary>
    public interface IConnectivity
    {
        /// <summary>
        /// True when the phone has a network connection.
        /// </summary>
        bool IsConnected { get; }
    }
}
