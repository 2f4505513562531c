// Stand-in for Prism.Forms: the navigation contracts view models implement or are given.
using System;
using System.Threading.Tasks;

namespace Prism.Navigation
{
    /// <summary>Navigates by name or URI from the page it is bound to.</summary>
    public interface INavigationService
    {
        /// <summary>
        /// Navigates by <paramref name="name" />: "A/B" pushes inside the current NavigationPage (modally
        /// when there is none, when <paramref name="useModalNavigation" /> is true, or when the page is a
        /// NavigationPage); "/A/B" replaces the whole stack; "../" goes back one page per segment.
        /// </summary>
        Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true);

        /// <summary>Goes back one page; the parameters reach the page returned to.</summary>
        Task<INavigationResult> GoBackAsync(INavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true);

        /// <summary>Goes back to the root of the current NavigationPage; the parameters reach the root.</summary>
        Task<INavigationResult> GoBackToRootAsync(INavigationParameters parameters = null);

        /// <summary>Gets the path of the pages now shown, such as "/NavigationPage/MainPage/ResultsPage".</summary>
        string GetNavigationUriPath();
    }

    /// <summary>The outcome of a navigation.</summary>
    public interface INavigationResult
    {
        /// <summary>Gets whether the navigation took place.</summary>
        bool Success { get; }

        /// <summary>Gets the error that stopped the navigation, if any.</summary>
        Exception Exception { get; }
    }

    /// <summary>Told when its page is navigated to and from.</summary>
    public interface INavigationAware
    {
        /// <summary>The page became the current page.</summary>
        void OnNavigatedTo(INavigationParameters parameters);

        /// <summary>The page stopped being the current page.</summary>
        void OnNavigatedFrom(INavigationParameters parameters);
    }

    /// <summary>Initialized once, when its page is created by navigation, before it is shown.</summary>
    public interface IInitializeAsync
    {
        /// <summary>Initializes from the navigation's parameters.</summary>
        Task InitializeAsync(INavigationParameters parameters);
    }

    /// <summary>May stop navigation away from its page.</summary>
    public interface IConfirmNavigation
    {
        /// <summary>Returns whether navigation away may go ahead.</summary>
        bool CanNavigate(INavigationParameters parameters);
    }

    /// <summary>May stop navigation away from its page, asynchronously.</summary>
    public interface IConfirmNavigationAsync
    {
        /// <summary>Returns whether navigation away may go ahead.</summary>
        Task<bool> CanNavigateAsync(INavigationParameters parameters);
    }

    /// <summary>Told when its page is removed for good.</summary>
    public interface IDestructible
    {
        /// <summary>The page was removed.</summary>
        void Destroy();
    }

    /// <summary>How a page was reached.</summary>
    public enum NavigationMode
    {
        /// <summary>Returned to by going back.</summary>
        Back,

        /// <summary>Reached by navigating forward to a new page.</summary>
        New,
    }
}
