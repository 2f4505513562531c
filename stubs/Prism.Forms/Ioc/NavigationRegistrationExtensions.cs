// Stand-in for Prism.Forms: registering pages for navigation by name, with their view models.
using Prism.Navigation;
using Xamarin.Forms;

namespace Prism.Ioc
{
    /// <summary>Registers pages for navigation.</summary>
    public static class NavigationRegistrationExtensions
    {
        /// <summary>
        /// Registers <typeparamref name="TView" /> under its class name; its view model is found by the
        /// convention <c>X.Views.P</c> to <c>X.ViewModels.PViewModel</c>.
        /// </summary>
        public static IContainerRegistry RegisterForNavigation<TView>(this IContainerRegistry registry) where TView : Page
        {
            NavigationRegistry.Register(typeof(TView).Name, typeof(TView), null);
            return registry;
        }

        /// <summary>
        /// Registers <typeparamref name="TView" /> under its class name, bound to <typeparamref name="TViewModel" />.
        /// </summary>
        public static IContainerRegistry RegisterForNavigation<TView, TViewModel>(this IContainerRegistry registry) where TView : Page
        {
            NavigationRegistry.Register(typeof(TView).Name, typeof(TView), typeof(TViewModel));
            return registry;
        }
    }
}
