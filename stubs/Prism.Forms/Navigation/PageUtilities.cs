// Stand-in for Prism.Forms: finding the page now shown and calling the Prism contracts on a page and
// its view model.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Prism.AppModel;
using Prism.Ioc;
using Prism.Mvvm;
using Xamarin.Forms;

namespace Prism.Navigation
{
    /// <summary>Helpers over the application's pages.</summary>
    internal static class PageUtilities
    {
        private static readonly BindableProperty _lifecycleAttachedProperty =
            BindableProperty.CreateAttached("PrismLifecycleAttached", typeof(bool), typeof(PageUtilities), false);

        /// <summary>The container pages and view models are resolved from; set by PrismApplicationBase.</summary>
        internal static IContainerProvider Container { get; set; }

        /// <summary>The page now shown: the top modal page, else the main page; inside a NavigationPage, its top page.</summary>
        internal static Page GetCurrentPage()
        {
            var mainPage = Application.Current?.MainPage;
            return Innermost(mainPage?.Navigation.ModalStack.LastOrDefault() ?? mainPage);
        }

        /// <summary>The top page of <paramref name="page" /> when it is a NavigationPage, else the page itself.</summary>
        internal static Page Innermost(Page page)
        {
            while (page is NavigationPage navigationPage && navigationPage.CurrentPage != null)
            {
                page = navigationPage.CurrentPage;
            }

            return page;
        }

        /// <summary>Calls <paramref name="action" /> on the page and on its view model, where each is a <typeparamref name="T" />.</summary>
        internal static void Invoke<T>(Page page, Action<T> action) where T : class
        {
            if (page is T view)
            {
                action(view);
            }

            if (page?.BindingContext is T viewModel)
            {
                action(viewModel);
            }
        }

        /// <summary>Awaits <paramref name="action" /> on the page and on its view model, where each is a <typeparamref name="T" />.</summary>
        internal static async Task InvokeAsync<T>(Page page, Func<T, Task> action) where T : class
        {
            if (page is T view)
            {
                await action(view);
            }

            if (page?.BindingContext is T viewModel)
            {
                await action(viewModel);
            }
        }

        /// <summary>Asks the page and its view model whether navigation away from the page may go ahead.</summary>
        internal static async Task<bool> CanNavigateAsync(Page page, INavigationParameters parameters)
        {
            foreach (var target in new object[] { page, page?.BindingContext })
            {
                if (target is IConfirmNavigationAsync confirmAsync)
                {
                    if (!await confirmAsync.CanNavigateAsync(parameters))
                    {
                        return false;
                    }
                }
                else if (target is IConfirmNavigation confirm && !confirm.CanNavigate(parameters))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>Creates the page registered under <paramref name="name" /> with its view model and lifecycle forwarding.</summary>
        internal static Page CreatePage(string name)
        {
            var type = NavigationRegistry.GetPageType(name);

            // A NavigationPage is made empty; the next segment becomes its root.
            var page = typeof(NavigationPage).IsAssignableFrom(type)
                ? (Page)Activator.CreateInstance(type)
                : (Page)Container.Resolve(type);
            if (!(page is NavigationPage) && ViewModelLocator.GetAutowireViewModel(page) == null)
            {
                ViewModelLocator.SetAutowireViewModel(page, true);
            }

            AttachLifecycle(page);
            if (page is NavigationPage navigationPage)
            {
                navigationPage.Popped += (sender, e) => HandleSystemGoBack(e.Page, navigationPage.CurrentPage);
            }

            return page;
        }

        /// <summary>A page popped by the device's back, not by a navigation service: the page left and the page arrived at are told, as a back navigation.</summary>
        internal static void HandleSystemGoBack(Page leaving, Page arrived)
        {
            if (PageNavigationService.IsNavigating)
            {
                return;
            }

            var back = NavigationParameters.For(null, NavigationMode.Back);
            Invoke<INavigationAware>(leaving, aware => aware.OnNavigatedFrom(back));
            Invoke<INavigationAware>(Innermost(arrived), aware => aware.OnNavigatedTo(back));
            Destroy(leaving);
        }

        /// <summary>Resolves and sets the view model of <paramref name="view" />, with a navigation service bound to it.</summary>
        internal static void WireViewModel(BindableObject view)
        {
            var viewModelType = NavigationRegistry.GetViewModelType(view.GetType());
            if (Container == null || viewModelType == null)
            {
                return;
            }

            var navigationService = new PageNavigationService(Container) { Page = view as Page };
            view.BindingContext = Container.Resolve(viewModelType, (typeof(INavigationService), navigationService));
        }

        /// <summary>Forwards the page's Appearing and Disappearing to <see cref="IPageLifecycleAware" />, once per page.</summary>
        internal static void AttachLifecycle(Page page)
        {
            if ((bool)page.GetValue(_lifecycleAttachedProperty))
            {
                return;
            }

            page.SetValue(_lifecycleAttachedProperty, true);
            page.Appearing += (sender, e) => Invoke<IPageLifecycleAware>(page, aware => aware.OnAppearing());
            page.Disappearing += (sender, e) => Invoke<IPageLifecycleAware>(page, aware => aware.OnDisappearing());
        }

        /// <summary>Tells a removed page (and the pages of a removed NavigationPage) and its view model it is destroyed, and unbinds it.</summary>
        internal static void Destroy(Page page)
        {
            if (page is NavigationPage navigationPage)
            {
                foreach (var child in navigationPage.Navigation.NavigationStack.Reverse().ToList())
                {
                    Destroy(child);
                }
            }

            Invoke<IDestructible>(page, destructible => destructible.Destroy());
            page.BindingContext = null;
        }

        /// <summary>The modal pages (top first) and then the main page.</summary>
        internal static List<Page> GetRootPages()
        {
            var mainPage = Application.Current?.MainPage;
            var pages = mainPage == null ? new List<Page>() : mainPage.Navigation.ModalStack.Reverse().ToList();
            if (mainPage != null)
            {
                pages.Add(mainPage);
            }

            return pages;
        }
    }
}
