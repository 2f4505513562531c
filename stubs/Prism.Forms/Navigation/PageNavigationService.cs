// Stand-in for Prism.Forms: navigation by the URI forms the app uses, from the page a service is bound
// to (or, for the application's own service, from the page now shown).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Prism.Ioc;
using Xamarin.Forms;

namespace Prism.Navigation
{
    /// <summary>The navigation service given to each page's view model, bound to that page.</summary>
    internal sealed class PageNavigationService : INavigationService
    {
        private readonly IContainerProvider _container;

        /// <summary>Initializes a new instance of the <see cref="PageNavigationService" /> class.</summary>
        public PageNavigationService(IContainerProvider container)
        {
            _container = container;
        }

        /// <summary>The page this service navigates from; null for the application's own service.</summary>
        internal Page Page { get; set; }

        private Page FromPage => Page ?? PageUtilities.GetCurrentPage();

        /// <inheritdoc />
        public Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true)
        {
            return RunAsync(name, async () =>
            {
                var segments = name.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries).ToList();
                var steps = segments.TakeWhile(segment => segment == "..").Count();
                if (steps > 0)
                {
                    return await GoBackCoreAsync(steps, segments.Skip(steps).ToList(), parameters, null, animated);
                }

                var from = FromPage;
                var forward = NavigationParameters.For(parameters, NavigationMode.New);
                if (from != null && !await PageUtilities.CanNavigateAsync(from, forward))
                {
                    return false;
                }

                if (name.StartsWith("/", StringComparison.Ordinal) || from == null)
                {
                    await NavigateFromRootAsync(segments, parameters, animated);
                }
                else
                {
                    var created = await PushAsync(from, segments, parameters, useModalNavigation, animated);
                    Arrive(from, created, forward);
                }

                return true;
            });
        }

        /// <inheritdoc />
        public Task<INavigationResult> GoBackAsync(INavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true)
        {
            return RunAsync("..", () => GoBackCoreAsync(1, new List<string>(), parameters, useModalNavigation, animated));
        }

        /// <inheritdoc />
        public Task<INavigationResult> GoBackToRootAsync(INavigationParameters parameters = null)
        {
            return RunAsync("(root)", async () =>
            {
                var leaving = FromPage;
                var navigationPage = leaving?.Parent as NavigationPage
                    ?? throw new InvalidOperationException("The page is not inside a NavigationPage.");
                var back = NavigationParameters.For(parameters, NavigationMode.Back);
                if (!await PageUtilities.CanNavigateAsync(leaving, back))
                {
                    return false;
                }

                var removed = navigationPage.Navigation.NavigationStack.Skip(1).Reverse().ToList();
                await navigationPage.PopToRootAsync();
                Arrive(leaving, new[] { navigationPage.RootPage }, back);
                removed.ForEach(PageUtilities.Destroy);
                return true;
            });
        }

        /// <inheritdoc />
        public string GetNavigationUriPath()
        {
            var names = new List<string>();
            foreach (var root in PageUtilities.GetRootPages().AsEnumerable().Reverse())
            {
                names.Add(NavigationRegistry.GetName(root.GetType()));
                if (root is NavigationPage navigationPage)
                {
                    names.AddRange(navigationPage.Navigation.NavigationStack.Select(page => NavigationRegistry.GetName(page.GetType())));
                }
            }

            return "/" + string.Join("/", names);
        }

        /// <summary>Gets whether a navigation of a service is under way; a page popped otherwise was popped by the device's back.</summary>
        internal static bool IsNavigating => _navigations > 0;

        private static int _navigations;

        /// <summary>Runs a navigation, turning a refusal or an error into a failed result.</summary>
        private static async Task<INavigationResult> RunAsync(string name, Func<Task<bool>> navigation)
        {
            _navigations++;
            try
            {
                return new NavigationResult(await navigation(), null);
            }
            catch (Exception exception)
            {
                Console.Error.WriteLine($"Navigation '{name}' failed: {exception}");
                return new NavigationResult(false, exception);
            }
            finally
            {
                _navigations--;
            }
        }

        /// <summary>"/A/B": a new main page from the segments, replacing every page shown before.</summary>
        private async Task NavigateFromRootAsync(List<string> segments, INavigationParameters parameters, bool animated)
        {
            var forward = NavigationParameters.For(parameters, NavigationMode.New);
            var leaving = PageUtilities.GetCurrentPage();
            var oldPages = PageUtilities.GetRootPages();

            var root = PageUtilities.CreatePage(segments[0]);
            await InitializeAsync(root, forward);
            // The old modal pages go first; the last of the old pages is the main page.
            for (var modal = 1; modal < oldPages.Count; modal++)
            {
                await Application.Current.MainPage.Navigation.PopModalAsync(false);
            }

            Application.Current.MainPage = root;
            var created = new List<Page> { root };
            created.AddRange(await PushAsync(root, segments.Skip(1).ToList(), parameters, null, animated));

            Arrive(leaving, created, forward);
            oldPages.ForEach(PageUtilities.Destroy);
        }

        /// <summary>Creates and shows each segment's page above <paramref name="from" />; returns the pages created.</summary>
        private async Task<List<Page>> PushAsync(Page from, List<string> segments, INavigationParameters parameters, bool? useModalNavigation, bool animated)
        {
            var created = new List<Page>();
            foreach (var segment in segments)
            {
                var page = PageUtilities.CreatePage(segment);
                await InitializeAsync(page, NavigationParameters.For(parameters, NavigationMode.New));

                // An empty NavigationPage takes the page as its root; a NavigationPage is never nested.
                var navigationPage = from as NavigationPage ?? from.Parent as NavigationPage;
                if (useModalNavigation == true || navigationPage == null || page is NavigationPage)
                {
                    await Application.Current.MainPage.Navigation.PushModalAsync(page, animated);
                }
                else
                {
                    await navigationPage.PushAsync(page, animated);
                }

                created.Add(page);
                from = page;
                useModalNavigation = null;
            }

            return created;
        }

        /// <summary>
        /// Goes back <paramref name="steps" /> pages, then pushes <paramref name="segments" /> if any; the
        /// parameters reach the page arrived at.
        /// </summary>
        private async Task<bool> GoBackCoreAsync(int steps, List<string> segments, INavigationParameters parameters, bool? useModalNavigation, bool animated)
        {
            var leaving = FromPage;
            var back = NavigationParameters.For(parameters, NavigationMode.Back);
            if (leaving == null || !await PageUtilities.CanNavigateAsync(leaving, back))
            {
                return false;
            }

            var removed = new List<Page>();
            for (var step = 0; step < steps; step++)
            {
                var top = step == 0 ? leaving : PageUtilities.GetCurrentPage();
                var navigationPage = top.Parent as NavigationPage;
                if (useModalNavigation != true && navigationPage != null && navigationPage.Navigation.NavigationStack.Count > 1)
                {
                    removed.Add(await navigationPage.PopAsync(animated));
                }
                else if (Application.Current.MainPage.Navigation.ModalStack.Count > 0)
                {
                    removed.Add(await Application.Current.MainPage.Navigation.PopModalAsync(animated));
                }
                else
                {
                    throw new InvalidOperationException("There is no page to go back to.");
                }
            }

            var arrived = PageUtilities.GetCurrentPage();
            if (segments.Count > 0)
            {
                var forward = NavigationParameters.For(parameters, NavigationMode.New);
                Arrive(leaving, await PushAsync(arrived, segments, parameters, null, animated), forward);
            }
            else
            {
                Arrive(leaving, new[] { arrived }, back);
            }

            removed.ForEach(PageUtilities.Destroy);
            return true;
        }

        /// <summary>Initializes a page created by navigation, before it is shown.</summary>
        private static Task InitializeAsync(Page page, INavigationParameters parameters)
        {
            return PageUtilities.InvokeAsync<IInitializeAsync>(page, initialize => initialize.InitializeAsync(parameters));
        }

        /// <summary>Tells the page left and then each page arrived at, in order.</summary>
        private static void Arrive(Page leaving, IEnumerable<Page> arrived, NavigationParameters parameters)
        {
            if (leaving != null)
            {
                PageUtilities.Invoke<INavigationAware>(leaving, aware => aware.OnNavigatedFrom(parameters));
            }

            foreach (var page in arrived)
            {
                PageUtilities.Invoke<INavigationAware>(page, aware => aware.OnNavigatedTo(parameters));
            }
        }

        private sealed class NavigationResult : INavigationResult
        {
            public NavigationResult(bool success, Exception exception)
            {
                Success = success;
                Exception = exception;
            }

            public bool Success { get; }

            public Exception Exception { get; }
        }
    }
}
