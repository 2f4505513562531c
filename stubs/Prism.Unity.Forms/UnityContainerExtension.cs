// Stand-in for Prism.Unity.Forms: Prism's container registry and provider, handed on to the served Unity
// container.
using System;
using System.Linq;
using Prism.Ioc;
using Unity;
using Unity.Lifetime;
using Unity.Resolution;

namespace Prism.Unity
{
    /// <summary>Registers in and resolves from a Unity container.</summary>
    internal sealed class UnityContainerExtension : IContainerExtension
    {
        /// <summary>
        /// This stub always makes its own new Unity container, while Prism.Unity's class can also
        /// wrap one passed to its constructor.
        /// </summary>
        private readonly IUnityContainer _container = new UnityContainer();

        public IContainerRegistry Register(Type from, Type to)
        {
            _container.RegisterType(from, to);
            return this;
        }

        public IContainerRegistry RegisterSingleton(Type from, Type to)
        {
            _container.RegisterType(from, to, new ContainerControlledLifetimeManager());
            return this;
        }

        public IContainerRegistry RegisterInstance(Type type, object instance)
        {
            _container.RegisterInstance(type, instance);
            return this;
        }

        public object Resolve(Type type, params (Type Type, object Instance)[] parameters)
        {
            return _container.Resolve(type, parameters.Select(p => (ResolverOverride)new DependencyOverride(p.Type, p.Instance)).ToArray());
        }
    }
}
