// Stand-in for Prism.Forms: the application start-up (container, registrations, first navigation) and
// the forwarding of sleep and resume to the page now shown. The container comes from a subclass
// (Prism.Unity.Forms' PrismApplication).
using Prism.AppModel;
using Prism.Ioc;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;

namespace Prism
{
    /// <summary>A Xamarin.Forms application whose pages are reached by Prism navigation.</summary>
    public abstract class PrismApplicationBase : Application
    {
        /// <summary>
        /// Creates the container, registers Prism's services (a navigation service bound to each page,
        /// IPageDialogService, IDependencyService, the "NavigationPage" page), then the platform's
        /// services, then the application's, and calls <see cref="OnInitialized" />.
        /// </summary>
        /// <param name="platformInitializer">The platform's registrations; may be null.</param>
        protected PrismApplicationBase(IPlatformInitializer platformInitializer)
        {
            var container = CreateContainerExtension();
            Container = container;
            PageUtilities.Container = container;
            container.RegisterInstance(typeof(IContainerProvider), container);
            container.Register(typeof(INavigationService), typeof(PageNavigationService));
            container.RegisterSingleton(typeof(IPageDialogService), typeof(PageDialogService));
            container.RegisterSingleton(typeof(IDependencyService), typeof(FormsDependencyService));
            NavigationRegistry.Register(nameof(NavigationPage), typeof(NavigationPage), null);

            platformInitializer?.RegisterTypes(container);
            RegisterTypes(container);

            NavigationService = new PageNavigationService(container);
            ModalPopped += (sender, e) => PageUtilities.HandleSystemGoBack(e.Modal, PageUtilities.GetCurrentPage());
            OnInitialized();
        }

        /// <summary>Gets the application's container.</summary>
        public IContainerProvider Container { get; }

        /// <summary>Gets the application's navigation service; it navigates from the page now shown.</summary>
        protected INavigationService NavigationService { get; }

        /// <summary>Creates the container.</summary>
        protected abstract IContainerExtension CreateContainerExtension();

        /// <summary>Registers the application's services and pages.</summary>
        protected abstract void RegisterTypes(IContainerRegistry containerRegistry);

        /// <summary>Called once registrations are done; the place for the first navigation.</summary>
        protected abstract void OnInitialized();

        /// <inheritdoc />
        protected override void OnSleep()
        {
            base.OnSleep();
            PageUtilities.Invoke<IApplicationLifecycleAware>(PageUtilities.GetCurrentPage(), aware => aware.OnSleep());
        }

        /// <inheritdoc />
        protected override void OnResume()
        {
            base.OnResume();
            PageUtilities.Invoke<IApplicationLifecycleAware>(PageUtilities.GetCurrentPage(), aware => aware.OnResume());
        }
    }
}
