/*
 * Lets the user pick a training organization and one of its sites during onboarding, or continue
 * as a guest, and saves the choice in app settings. When the page appears, the organization list
 * is fetched and any saved organization and site are selected again. The SelectedOrganization
 * setter fills SiteSource and clears the site. The SelectedSite setter writes the pair to settings
 * and recomputes CanGoNext. Both the guest path and the normal path go to the manikin-count step
 * through NextActionAsync.
 */
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Plugin.Connectivity;
using QCPRClassroom.Constants;
using QCPRClassroom.Interfaces;
using QCPRClassroom.Language;
using QCPRClassroom.Models;
using QCPRClassroom.Settings;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace QCPRClassroom.ViewModels
{
    public class OnboardingChangeTrainingProviderPageViewModel : ViewModelBase
    {
        private bool _guestInfoVisible;
        private readonly IOrganizationService _organizationService;
        private readonly IPopupService _popupService;
        private bool _canGoNext;
        private IList<OrganizationModel> _organizationsSource;
        private IList<SiteModel> _siteSource;
        private OrganizationModel _selectedOrganization;
        private SiteModel _selectedSite;

        public OnboardingChangeTrainingProviderPageViewModel(IOrganizationService organizationService,
            INavigationService navigationService,IPopupService popupService,
            IPageDialogService dialogService, IAnalyticsService analyticsService) : base(navigationService, dialogService, analyticsService)
        {
            _organizationService = organizationService;
            _popupService = popupService;
        }


        /// <summary>
        /// Relative navigation to the manikin-count step, shared by the guest path and the normal
        /// Next path.
        /// </summary>
        public async Task NextActionAsync()
        {
            await NavigationService.NavigateAsync(NavigationConstants.OnboardingSelectNumberOfManikinsPage);
        }

        public override void OnAppearing()
        {
            base.OnAppearing();
            // Runs after the base handler on every appearance, so the organization list is fetched
            // again each time the page is shown.
            LoadInitialData();
        }

       
        /// <summary>
        /// Set only through CheckNextButtonEnabler, so it follows the current organization and site
        /// pair.
        /// </summary>
        public bool CanGoNext
        {
            get
            {
                return _canGoNext;
            }
            private set
            {
                SetProperty(ref _canGoNext, value);
            }
        }

        private async Task LoadInitialData()
        {
            await RefreshOrganisationAction();
            // A stored id of 0 means nothing was saved, which is what the guest path writes, so
            // both ids must be positive before a restore is tried.
            if (Settings.Settings.SelectedOrganization > 0 && Settings.Settings.SelectedSite > 0)
            {
                // The organization must be assigned first: its setter fills SiteSource and clears
                // SelectedSite, so a site restored earlier would be wiped.
                SelectedOrganization =
                    OrganizationsSource.FirstOrDefault(x => x.organizationId == Settings.Settings.SelectedOrganization);
                SelectedSite =
                    SiteSource.FirstOrDefault(x => x.siteId == Settings.Settings.SelectedSite);
            }
        }

        public DelegateCommand BackCommand => new DelegateCommand(() =>
        {
            NavigationService.GoBackAsync();
        });
        public bool GuestInfoVisible
        {
            get
            {
                return _guestInfoVisible;
            }

            set
            {
                SetProperty(ref _guestInfoVisible, value);
            }
        }
        public DelegateCommand ContinueAsGuestCommand => new DelegateCommand(() =>
        {
            ContinueAsGuestActionAsync();
        });
        /// <summary>
        /// Clears the saved organization, site and model so that LoadInitialData's positive-id
        /// check finds nothing to restore, then goes to the same next step as a selected
        /// organization.
        /// </summary>
        private Task ContinueAsGuestActionAsync()
        {
            Settings.Settings.SelectedOrganization = 0;
            Settings.Settings.SelectedSite = 0;
            Settings.Settings.SelectedOrganizationModel = null;
            return NextActionAsync();
        }

        public DelegateCommand GuestInfoCommand => new DelegateCommand(GuestInfoAction);

        public DelegateCommand ExitInstructorModeCommand => new DelegateCommand(() =>
        {
            NavigationService.NavigateAsync($"/{NavigationConstants.LearnerInstructorPage}");
        });

        private void GuestInfoAction()
        {
            // Flips the guest explanation; selecting a non-null organization also hides it.
            GuestInfoVisible = !GuestInfoVisible;
        }

        public DelegateCommand RefreshOrganisationCommand => new DelegateCommand(() =>
        {
            RefreshOrganisationAction();
        });

        public bool IsPickerEnabled { get; private set; }

        public IList<OrganizationModel> OrganizationsSource
        {
            get
            {
                return _organizationsSource;
            }

            set
            {
                SetProperty(ref _organizationsSource, value);
            }
        }
        public IList<SiteModel> SiteSource
        {
            get
            {
                return _siteSource;
            }

            set
            {
                SetProperty(ref _siteSource, value);
            }
        }

        private async Task RefreshOrganisationAction()
        {
            // When offline, no request is made, the current OrganizationsSource stays as it is,
            // and a localized no-internet popup is shown instead.
            if (CrossConnectivity.Current.IsConnected)
            {
                // IsBusy is reset even if the service call throws.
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
                await _popupService.ShowPopupAsync(Localization.Yes,
                    Localization.No,
                    Localization.SelectOrgNoInternetTextTwo,
                    Localization.SelectOrgNoInternetTitle,
                    false);
            }
        }
        public OrganizationModel SelectedOrganization
        {
            get
            {
                return _selectedOrganization;

            }
            set
            {
                // The site is cleared before the comparison, so even assigning the same
                // organization again drops the site. That runs the SelectedSite setter, which
                // saves nothing for null and sets CanGoNext to false.
                SelectedSite = null;
                if (SetProperty(ref _selectedOrganization, value))
                {
                    if (_selectedOrganization != null)
                    {
                        GuestInfoVisible = false;
                    }
                    // A null organization leaves SiteSource null, which empties the site picker.
                    SiteSource = _selectedOrganization?.sites;
                }
            }
        }
        private void CheckNextButtonEnabler()
        {
            // Next is enabled only when both an organization and a site are chosen.
            if (_selectedOrganization != null && _selectedSite != null)
            {
                CanGoNext = true;
                return;
            }

            CanGoNext = false;
        }

        public SiteModel SelectedSite
        {
            get
            {
                return _selectedSite;
            }
            set
            {
                // Settings are written only when the site actually changes to a non-null value.
                // This relies on _selectedOrganization being set, since every offered site comes
                // from its sites list. A null site leaves the previously saved ids in place.
                if (SetProperty(ref _selectedSite, value))
                {
                    if (_selectedSite != null)
                    {
                        Settings.Settings.SelectedOrganization = _selectedOrganization.organizationId;
                        Settings.Settings.SelectedSite = _selectedSite.siteId;
                        Settings.Settings.OrganizationUsingChinaEndpoint = _selectedOrganization.useChinaEndpoint;
                        Settings.Settings.SelectedOrganizationModel = _selectedOrganization;
                    }
                    CheckNextButtonEnabler();
                }
            }
        }
    }
}
