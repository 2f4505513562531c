// Stand-in for Prism.Forms: the injectable face of Xamarin.Forms' DependencyService.
namespace Prism.Services
{
    /// <summary>Gets platform implementations registered with Xamarin.Forms' DependencyService.</summary>
    public interface IDependencyService
    {
        /// <summary>Gets the registered implementation of <typeparamref name="T" />.</summary>
        T Get<T>() where T : class;
    }

    /// <summary>Hands on to <see cref="Xamarin.Forms.DependencyService" />.</summary>
    internal sealed class FormsDependencyService : IDependencyService
    {
        public T Get<T>() where T : class => Xamarin.Forms.DependencyService.Get<T>();
    }
}
