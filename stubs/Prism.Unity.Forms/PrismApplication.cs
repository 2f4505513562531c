// Stand-in for Prism.Unity.Forms: the Prism application built on the Unity container.
using Prism.Ioc;

namespace Prism.Unity
{
    /// <summary>A Prism application whose container is Unity.</summary>
    public abstract class PrismApplication : PrismApplicationBase
    {
        /// <summary>Initializes a new instance of the <see cref="PrismApplication" /> class.</summary>
        /// <param name="platformInitializer">The platform's registrations; may be null.</param>
        protected PrismApplication(IPlatformInitializer platformInitializer = null)
            : base(platformInitializer)
        {
        }

        /// <inheritdoc />
        protected override IContainerExtension CreateContainerExtension() => new UnityContainerExtension();
    }
}
