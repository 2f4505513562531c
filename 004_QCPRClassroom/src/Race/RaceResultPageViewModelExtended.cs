/*
 * Handles the race helper's navigation requests while the race result page is shown, attaching the
 * handler in OnNavigatedTo and detaching it in OnNavigatedFrom. GoToHeatPage navigates the
 * relative path "../../" and so removes two pages. GoToCourseDeliveryPlatform opens an external
 * app chosen from settings, then returns to the root page. Any other action also returns to the
 * root page.
 */
using System;
using Prism.Navigation;
using QCPR.Race.Results;
using QCPRClassroom.Interfaces;

namespace QCPRClassroom.Race
{
  public class RaceResultPageViewModelExtended : RaceResultPageViewModel, INavigationAware
  {
    private INavigationService _navigationService;
    private RaceNativeFormsHelper _raceNativeFormsHelper;
    private readonly IExternalOpener _externalOpener;
    private readonly ISettingsService _settingsService;

    public RaceResultPageViewModelExtended(RaceNativeFormsHelper raceNativeFormsHelper, INavigationService navigationService, IExternalOpener externalOpener, ISettingsService settingsService) : base(raceNativeFormsHelper)
    {
      _raceNativeFormsHelper = raceNativeFormsHelper;
      _navigationService = navigationService;
      _externalOpener = externalOpener;
      _settingsService = settingsService;
    }

    public void OnNavigatedFrom(INavigationParameters parameters)
    {
      _raceNativeFormsHelper.OnNavigation -= RaceNativeFormsHelper_OnNavigation;
    }

    public void OnNavigatedTo(INavigationParameters parameters)
    {
      _raceNativeFormsHelper.OnNavigation += RaceNativeFormsHelper_OnNavigation;
    }

    // onNavigation handler
    private void RaceNativeFormsHelper_OnNavigation(object sender, RaceNativeFormsHelperNavigationArgs e)
    {
      if (e.Action == RaceNativeFormsHelperNavigationAction.GoToHeatPage)
      {
        // In Prism's relative URI syntax each "../" removes one page, so this pops the result page
        // and the page under it, for example the race page that pushed it.
        _navigationService.NavigateAsync("../../");
        return;
      }
      else if (e.Action == RaceNativeFormsHelperNavigationAction.GoToCourseDeliveryPlatform)
      {
        // The app type is read from settings each time the event fires, not stored in the
        // constructor.
        _externalOpener.NavigateToApp(_settingsService.OriginatesFromCourseDeliveryPlatformAppType, true);
        _navigationService.GoBackToRootAsync();
        return;
      }

      // Any unmatched action, GoToRaceResult included, falls through to this reset to the root
      // page.
      _navigationService.GoBackToRootAsync();
      return;
    }
  }
}
