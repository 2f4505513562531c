/*
 * Lets the user pick a training organization and one of its sites, or continue as a guest, and
 * stores the choice in Settings. On each appearance the organization list is fetched when a
 * connection exists, and then a previously saved organization and site are reselected by id.
 * Choosing an organization replaces the site list and clears the site. Only choosing a non-null
 * site writes the organization id, site id, endpoint flag and model to Settings, so the
 * organization must be set before the site.
 */
namespace QCPRClassroom.ViewModels
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Interfaces;
    using Models;
    using Prism.Commands;
    using Prism.Navigation;
    using Prism.Services;
    using Settings;
    using Language;
    using Plugin.Connectivity;

    public class SettingsChangeTrainingProviderPageViewModel : ViewModelBase
    {
        private bool _guestInfoVisible;
        private readonly IOrganizationService _organizationService;
        private readonly IPopupService _popupService;
        private IList<OrganizationModel> _organizationsSource;
        private IList<SiteModel> _siteSource;
        private OrganizationModel _selectedOrganization;
        private SiteModel _selectedSite;

        public SettingsChangeTrainingProviderPageViewModel(IOrganizationService organizationService,
            INavigationService navigationService,
            IPageDialogService dialogService,
            IPopupService popupService, IAnalyticsService analyticsService) : base(navigationService, dialogService, analyticsService)
        {
            Title = "Setting Organization Provider";
            _organizationService = organizationService;
            _popupService = popupService;
        }

        public override void OnAppearing()
        {
            base.OnAppearing();
            // The task is not awaited, so OnAppearing returns before the list is loaded and the
            // saved selection is restored.
            LoadInitialData();
        }

        private async Task LoadInitialData()
        {
            await RefreshOrganisationAction();

            // Both ids must be positive. The guest path stores 0 for each, so after a guest choice
            // there is nothing to restore.
            if (Settings.SelectedOrganization > 0 && Settings.SelectedSite > 0)
            {
                // When there was no connection, OrganizationsSource is still null here and nothing
                // is selected. Selecting the organization fills SiteSource, which the next line
                // searches.
                SelectedOrganization = OrganizationsSource?.FirstOrDefault((x) => x.organizationId == Settings.SelectedOrganization);

                SelectedSite = SiteSource?.FirstOrDefault((x) => x.siteId == Settings.SelectedSite);
            }
        }

        public DelegateCommand BackCommand => new DelegateCommand(() =>
        {
            NavigationService.GoBackAsync(animated: false);
        });

        public bool GuestInfoVisible
        {
            get => _guestInfoVisible;
            set => SetProperty(ref _guestInfoVisible, value);
        }

        public DelegateCommand ContinueAsGuestCommand => new DelegateCommand(() =>
        {
            ContinueAsGuestActionAsync();
        });

        private Task ContinueAsGuestActionAsync()
        {
            // Resets all four organization settings that SelectedSite writes to guest values
            // before leaving the page.
            Settings.SelectedOrganization = 0;
            Settings.SelectedSite = 0;
            Settings.OrganizationUsingChinaEndpoint = false;
            Settings.SelectedOrganizationModel = null;

            return NavigationService.GoBackAsync();
        }

        public DelegateCommand GuestInfoCommand => new DelegateCommand(GuestInfoAction);

        private void GuestInfoAction()
        {
            GuestInfoVisible = !GuestInfoVisible;
        }

        public DelegateCommand RefreshOrganisationCommand => new DelegateCommand(() =>
        {
            RefreshOrganisationAction();
        });


        public bool IsPickerEnabled { get; private set; }

        public IList<OrganizationModel> OrganizationsSource
        {
            get => _organizationsSource;
            set => SetProperty(ref _organizationsSource, value);
        }

        public IList<SiteModel> SiteSource
        {
            get => _siteSource;
            set => SetProperty(ref _siteSource, value);
        }

        private async Task RefreshOrganisationAction()
        {
            // When offline, the list is left as it was and a popup is shown instead. IsBusy is
            // reset in finally, so a failed fetch does not leave the page busy.
            if (CrossConnectivity.Current.IsConnected)
            {
                IsBusy = true;
                try
                {
                    OrganizationsSource = await _organizationService.GetOrganizationsAsync();
                }
                finally
                {
                    IsBusy = false;
                }
            }
            else
            {
                await _popupService.ShowPopupAsync(
                    Localization.Ok,
                    Localization.No,
                    Localization.SelectOrgNoInternetTextTwo,
                    Localization.SelectAmountTitle,
                    false);
            }
        }

        public OrganizationModel SelectedOrganization
        {
            get => _selectedOrganization;
            set
            {
                // The site is cleared before the organization changes, even when the same
                // organization is assigned again. A null site writes nothing to Settings, so the
                // saved selection remains until a new site is picked.
                SelectedSite = null;

                if (SetProperty(ref _selectedOrganization, value))
                {
                    if (_selectedOrganization != null)
                    {
                        // Picking an organization hides the guest explanation. Setting null leaves
                        // its visibility as it is and empties SiteSource.
                        GuestInfoVisible = false;
                    }
                    SiteSource = _selectedOrganization?.sites;
                }
            }
        }

        public SiteModel SelectedSite
        {
            get => _selectedSite;
            set
            {
                if (SetProperty(ref _selectedSite, value))
                {
                    if (_selectedSite != null)
                    {
                        // Reads _selectedOrganization, so this relies on an organization having
                        // been selected first; SiteSource only holds sites after one has been.
                        Settings.SelectedOrganization = _selectedOrganization.organizationId;
                        Settings.SelectedSite = _selectedSite.siteId;

                        Settings.OrganizationUsingChinaEndpoint = _selectedOrganization.useChinaEndpoint;

                        Settings.SelectedOrganizationModel = _selectedOrganization;
                    }
                }
            }
        }
    }
}
