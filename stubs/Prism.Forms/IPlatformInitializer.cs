// Stand-in for Prism.Forms: the hook through which a platform head registers its own services.
using Prism.Ioc;

namespace Prism
{
    /// <summary>
    /// Registers the platform's services; <see cref="PrismApplicationBase" /> calls it during start-up,
    /// before the application's own <c>RegisterTypes</c>.
    /// </summary>
    public interface IPlatformInitializer
    {
        /// <summary>Registers the platform's services in the container.</summary>
        void RegisterTypes(IContainerRegistry containerRegistry);
    }
}
