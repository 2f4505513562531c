/*
 * Base for page view models. It holds the navigation, dialog and analytics services along with
 * bindable busy, title and orientation state. It also provides empty virtual hooks for Prism
 * navigation, page and app lifecycle, navigation confirmation and active state, so subclasses
 * override only what they need. OnNavigatedTo logs the navigation path and records a page view for
 * every view model except MainPageViewModel. The Execute helpers run work, toggling IsBusy around
 * it where asked, and turn any exception into the same no-connection alert.
 */
using System;
using System.Threading.Tasks;

using Prism;
using Prism.AppModel;
using Prism.Navigation;
using Prism.Services;

using QCPRClassroom.Language;

using QCPR.PCL.Forms.Common;

using Xamarin.Forms;

using Zalrevel.PCL.Common.Helpers;
using QCPRClassroom.Interfaces;

namespace QCPRClassroom.ViewModels
{
    public class ViewModelBase : BindableBase, INavigationAware, IDestructible, IPageLifecycleAware, IApplicationLifecycleAware, IConfirmNavigationAsync, IConfirmNavigation, IActiveAware
    {
        

        /// <summary>
        /// Starts as Horizontal until OnPageOrientationChange sets another value.
        /// </summary>
        protected Xamarin.Forms.ItemsLayoutOrientation _deviceOrientation = Xamarin.Forms.ItemsLayoutOrientation.Horizontal;
        private bool _isBusy;
        private string _title;
        protected INavigationService NavigationService { get; }

        protected IPageDialogService DialogService { get; }

        protected IAnalyticsService AnalyticsService { get; set; }


        public bool IsBusy
        {
            get { return _isBusy; }
            set { SetProperty(ref _isBusy, value); }
        }
        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }
        }
        public Xamarin.Forms.ItemsLayoutOrientation DeviceOrientation
        {
            get { return _deviceOrientation; }
            set { SetProperty(ref _deviceOrientation, value); }
        }

        public ViewModelBase(INavigationService navigationService, IPageDialogService dialogService, IAnalyticsService analyticsService)
        {
            NavigationService = navigationService;
            DialogService = dialogService;
            AnalyticsService = analyticsService;
        }
        public virtual void OnNavigatedTo(INavigationParameters parameters)
        {
            var currentNavigationPath = NavigationService.GetNavigationUriPath();
            Log.Debug("currentNavigationPath " + currentNavigationPath, "OnNavigatedTo");
            // Uses the runtime type, so analytics records the subclass name, such as
            // ResultsPageViewModel.
            var pageName = GetType().Name;

            if (pageName != nameof(MainPageViewModel))
            {
                AnalyticsService.TrackPageView(pageName);
            }
            
        }

        public virtual void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        #region IsActive property

        private bool _isActive;
        public bool IsActive
        {
            get { return _isActive; }
            // SetProperty runs the callback only when the value changes, so the hooks fire on real
            // transitions only.
            set { SetProperty(ref _isActive, value, OnIsActiveChanged); }
        }
        public event EventHandler IsActiveChanged;

        private void OnIsActiveChanged()
        {
            // IsActiveChanged is raised before the OnIsActive or OnIsNotActive override runs.
            IsActiveChanged?.Invoke(this, EventArgs.Empty);

            if (IsActive)
            {
                OnIsActive();
            }
            else
            {
                OnIsNotActive();
            }
        }

        protected virtual void OnIsActive()
        {
        }

        protected virtual void OnIsNotActive()
        {
        }

        #endregion

        public virtual bool CanNavigate(INavigationParameters parameters)
        {
            return true;
        }

        /// <summary>
        /// Wraps the synchronous check, so overriding CanNavigate alone also changes the async
        /// answer.
        /// </summary>
        public virtual Task<bool> CanNavigateAsync(INavigationParameters parameters)
        {
            return Task.FromResult(CanNavigate(parameters));
        }

        public virtual void OnResume()
        {
        }

        public virtual void OnSleep()
        {
        }

        public virtual void OnAppearing()
        {
        }
        public virtual void OnDisappearing()
        {
        }
        public virtual void Destroy()
        {
        }

        /// <summary>
        /// The action runs synchronously on the calling thread. Both IsBusy changes are posted to
        /// the main thread, and the reset is posted whether the action threw or not.
        /// </summary>
        protected async Task ExecuteAction(Action action)
        {
            Device.BeginInvokeOnMainThread(() => { IsBusy = true; });

            try
            {
                action.Invoke();
            }
            catch (Exception ex)
            {
                await ShowErrorMessage(ex);
            }

            Device.BeginInvokeOnMainThread(() => { IsBusy = false; });
        }

        protected async Task ExecuteAsyncTask(Func<Task> actionDelegate)
        {
            Device.BeginInvokeOnMainThread(() => { IsBusy = true; });

            try
            {
                // The inner helper already catches and alerts on failures from the delegate, so
                // this catch sees only exceptions thrown while that alert is shown.
                await ExecuteAsyncTaskWithNoLoading(actionDelegate);
            }
            catch (Exception ex)
            {
                await ShowErrorMessage(ex);
            }

            Device.BeginInvokeOnMainThread(() => { IsBusy = false; });
        }

        protected async Task ExecuteAsyncTaskWithNoLoading(Func<Task> actionDelegate)
        {
            try
            {
                await actionDelegate.Invoke();
            }
            catch (Exception ex)
            {
                await ShowErrorMessage(ex);
            }
        }

        protected async Task ShowErrorMessage(Exception ex)
        {
            // The exception is not inspected or logged, so every failure shows the same
            // no-connection title and body.
            await DialogService.DisplayAlertAsync(Localization.NoConnectionToServerTitle, Localization.NoConnectionToServerBody, Localization.Ok);
        }

        public virtual void OnPageOrientationChange(ItemsLayoutOrientation orientation)
        {
            DeviceOrientation = orientation;
        }


    }
}
