// Stand-in for Prism.Forms: the page and application lifecycle callbacks a view model may implement.
namespace Prism.AppModel
{
    /// <summary>Told when its page appears and disappears.</summary>
    public interface IPageLifecycleAware
    {
        /// <summary>The page appeared.</summary>
        void OnAppearing();

        /// <summary>The page disappeared.</summary>
        void OnDisappearing();
    }

    /// <summary>Told when the application sleeps and resumes, while its page is the current page.</summary>
    public interface IApplicationLifecycleAware
    {
        /// <summary>The application resumed.</summary>
        void OnResume();

        /// <summary>The application went to sleep.</summary>
        void OnSleep();
    }
}
