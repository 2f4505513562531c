// Stand-in for Prism (Prism.Core/Prism.Forms): the container registry and provider that the application,
// the platform initializer and the navigation service use. The container itself is supplied by
// Prism.Unity.Forms.
using System;

namespace Prism.Ioc
{
    /// <summary>Registers types in the application's container.</summary>
    public interface IContainerRegistry
    {
        /// <summary>Registers <paramref name="to" /> for <paramref name="from" />, a new instance per resolve.</summary>
        IContainerRegistry Register(Type from, Type to);

        /// <summary>Registers <paramref name="to" /> for <paramref name="from" />, one shared instance.</summary>
        IContainerRegistry RegisterSingleton(Type from, Type to);

        /// <summary>Registers an existing instance for <paramref name="type" />.</summary>
        IContainerRegistry RegisterInstance(Type type, object instance);
    }

    /// <summary>Resolves types from the application's container.</summary>
    public interface IContainerProvider
    {
        /// <summary>
        /// Resolves <paramref name="type" />; each given (type, instance) pair is used wherever that type
        /// is a dependency in the graph being built.
        /// </summary>
        object Resolve(Type type, params (Type Type, object Instance)[] parameters);
    }

    /// <summary>A container that both registers and resolves.</summary>
    public interface IContainerExtension : IContainerRegistry, IContainerProvider
    {
    }

    /// <summary>Generic forms of the registry and provider members.</summary>
    public static class ContainerExtensions
    {
        /// <summary>Registers <typeparamref name="TTo" /> for <typeparamref name="TFrom" />, a new instance per resolve.</summary>
        public static IContainerRegistry Register<TFrom, TTo>(this IContainerRegistry registry) where TTo : TFrom
            => registry.Register(typeof(TFrom), typeof(TTo));

        /// <summary>Registers the concrete type <typeparamref name="T" />, a new instance per resolve.</summary>
        public static IContainerRegistry Register<T>(this IContainerRegistry registry)
            => registry.Register(typeof(T), typeof(T));

        /// <summary>Registers <typeparamref name="TTo" /> for <typeparamref name="TFrom" />, one shared instance.</summary>
        public static IContainerRegistry RegisterSingleton<TFrom, TTo>(this IContainerRegistry registry) where TTo : TFrom
            => registry.RegisterSingleton(typeof(TFrom), typeof(TTo));

        /// <summary>Registers the concrete type <typeparamref name="T" /> as one shared instance.</summary>
        public static IContainerRegistry RegisterSingleton<T>(this IContainerRegistry registry)
            => registry.RegisterSingleton(typeof(T), typeof(T));

        /// <summary>Registers an existing instance for <typeparamref name="T" />.</summary>
        public static IContainerRegistry RegisterInstance<T>(this IContainerRegistry registry, T instance)
            => registry.RegisterInstance(typeof(T), instance);

        /// <summary>Resolves <typeparamref name="T" />.</summary>
        public static T Resolve<T>(this IContainerProvider provider)
            => (T)provider.Resolve(typeof(T));
    }
}
